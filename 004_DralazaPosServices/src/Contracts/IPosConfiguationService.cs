/*
 * Declares reading and updating the single POS configuration (Details takes no id), its values as
 * a string dictionary, languages, licence subscriptions and saving a licence, plus setup steps for
 * country, printers and language.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IPosConfiguationService
    {
        PosConfiguration Details();
        PosConfiguration Update(PosConfiguration posConfiguation);
        Dictionary<string, string> GetPOSConfigValues();
        void SetConfigCountryAndPrintersAndLanguage();
        IEnumerable<Language> GetLanguages();
        IEnumerable<LicenceInfo> GetSubscriptions();
        bool SaveLicense(LicenceInfo license);
        void setConfigToDepencyInjection();
    }
}
