/*
 * Bundles runtime POS settings in memory: localization, tenant and device identity, two groups of
 * integration credentials, bank names, and printing and logging switches. The computed flags
 * pIntegrated and sIntegrated are derived from the credential strings on every read, so they
 * change as soon as those strings are set.
 */
using Dralaza.Pos.Entities.Localization;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class PosConfig
    {
        public bool? AutomaticallyCloseOrder { get; set; }
        public DateTime? ClosedTime { get; set; }
        public string Name { get; set; }

        public string LanguageCode { get; set; }
        public string CountryCode { get; set; }
        public Localizator Localizator { get; set; }
        public bool IntegrationEnabled { get; set; }
        public bool copyCommand { get; set; } = false;
        public bool orderMode { get; set; } = false;
        public Guid TenantId { get; set; }
        public Guid OrganizationalUnitId { get; set; }
        public string DeviceId { get; set; }

        public string RHost { get; set; }

        //POS
        public string pKey { get; set; }
        public string pSec { get; set; }
        public string pURL { get; set; }
        public string pSpotIdentifier { get; set; }

        //TE
        public string sToken { get; set; }
        public string sAuthUrl { get; set; }
        public string sURL { get; set; }
        public string sClientSecret { get; set; }
        public string sClientId { get; set; }
        public string sGenericId { get; set; }

        /// <summary>
        /// True only when pKey, pSec and pURL are all non-blank; pSpotIdentifier is not checked.
        /// Example: pKey "a", pSec " " and any pURL give false, because whitespace counts as blank.
        /// </summary>
        public bool pIntegrated { get { return !string.IsNullOrWhiteSpace(pKey) && !string.IsNullOrWhiteSpace(pSec) && !string.IsNullOrWhiteSpace(pURL); } }
        /// <summary>
        /// Needs sClientId, sClientSecret, sURL and sAuthUrl all non-blank; sToken and sGenericId
        /// do not affect it.
        /// </summary>
        public bool sIntegrated { get { return !string.IsNullOrWhiteSpace(sClientId) && !string.IsNullOrWhiteSpace(sClientSecret) && !string.IsNullOrWhiteSpace(sURL) && !string.IsNullOrWhiteSpace(sAuthUrl); } }
        /// <summary>
        /// Dictionary rejects a null key even though the key type is Guid?.
        /// </summary>
        public Dictionary<Guid?, string> banks { get; set; }
        public string version { get; set; }

        public bool printOneByOne { get; set; } = false;
        public bool writeLogs { get; set; }
        public bool printRegular { get; set; }
        public bool printType2 { get; set; }
        public string pathImage2 { get; set; }
        public int configIndex { get; set; }

    }

}
