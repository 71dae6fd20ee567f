/*
 * Persisted entity naming a fiscal printer type, with a normalized name and an optional link to a
 * Country.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities
{    
    public class FiscalPrinterType : IEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NormalizedName { get; set; }        
        public Guid? CountryId { get; set; }
        public Country Country { get; set; }
        /// <summary>
        /// Applies no rules and ignores close. It always returns this same instance without
        /// throwing.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
           
            return this;
        }
    }
    
}
