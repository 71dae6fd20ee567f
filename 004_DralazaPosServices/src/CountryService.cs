/*
 * Provides country lookup and editing over the country repository, plus a routine that seeds a
 * fixed list of countries. Create keeps a caller-supplied Id and generates one only when it is
 * empty, which lets seeded countries carry preset Ids. Update copies each changed field onto the
 * stored record and writes only when at least one differed. SetCountry checks the countries in a
 * fixed order and creates only the first one missing, so repeated calls fill the list one entry
 * per call.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class CountryService : ICountryService
    {
        private readonly ICountryRepository _repository;

        public CountryService(ICountryRepository repository)
        {
            _repository = repository;
        }

        public IEnumerable<Country> Search()
        {
            return _repository.Search();
        }

        public Country Details(Guid id)
        {
            return _repository.Details(id);
        }
        public Country Create(Country country)
        {
            // IsNullOrEmpty is a framework extension. A new Guid is assigned only when it reports
            // the Id as empty; otherwise the given Id is stored unchanged.
            if (country.Id.IsNullOrEmpty())
            {
                country.Id = Guid.NewGuid();
            }

            return _repository.Create(country);
        }

        public Country Update(Guid id, Country country)
        {
            // Name, Code and the three currency fields are the only values copied; the incoming
            // object is used only for comparison.
            var countryDb = Details(id);
            bool update = false;

            if (countryDb.Name != country.Name)
            {
                countryDb.Name = country.Name;
                update = true;
            }

            if (countryDb.Code != country.Code)
            {
                countryDb.Code = country.Code;
                update = true;
            }

            if (countryDb.Currency != country.Currency)
            {
                countryDb.Currency = country.Currency;
                update = true;
            }
            if (countryDb.CurrencyCode != country.CurrencyCode)
            {
                countryDb.CurrencyCode = country.CurrencyCode;
                update = true;
            }
            if (countryDb.CurrencySymbol != country.CurrencySymbol)
            {
                countryDb.CurrencySymbol = country.CurrencySymbol;
                update = true;
            }

            // When nothing differed, the repository is not called, and the loaded record is
            // returned unchanged.
            if (update)
            {
                _repository.Update(countryDb);
            }
            return countryDb;
        }
        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
        /// <summary>
        /// Each call creates at most one country and returns it. Countries are checked by exact
        /// Name in this order: Kosova, Shqiperia, North Macedonia, Croatia, Montenegro, Serbia. For
        /// example, with Kosova and Shqiperia stored, a call creates and returns North Macedonia,
        /// and the next call creates Croatia.
        /// </summary>
        public Country SetCountry()
        {
            // Every lookup runs a fresh repository Search, so a country created by an earlier call
            // is found on the next one.
            var country = _repository.Search().Where(e => e.Name == "Kosova").FirstOrDefault();
            if (country == null)
            {
               // No Id is set here, so Create generates one, and this record's Id differs from one
               // database to another.
               var new_country = new Country
                {
                    Name = "Kosova",
                    Code = "KS",
                    Currency = "Euro",
                    CurrencySymbol = "€",
                    CurrencyCode = "EUR"
                };
                return Create(new_country);
            }
            else
            {
                var albania = _repository.Search().Where(e => e.Name == "Shqiperia").FirstOrDefault();
                if (albania == null)
                {
                    // The preset Id survives Create because it is not empty, so this record gets
                    // the same Id wherever it is seeded.
                    var new_albania = new Country
                    {
                        Id = Guid.Parse("749975fe-c065-4aea-97ff-63463255ce04"),
                        Name = "Shqiperia",
                        Code = "AL",
                        Currency = "Lek",
                        CurrencySymbol = "LEK",
                        CurrencyCode = "Lek"
                    };
                    return Create(new_albania);
                }
                else
                {
                    var northMacedonia = _repository.Search().Where(e => e.Name == "North Macedonia").FirstOrDefault();
                    if (northMacedonia == null)
                    {
                        // Like Kosova, this entry has no preset Id and receives a generated Guid.
                        var new_northMacedonia = new Country
                        {
                            Name = "North Macedonia",
                            Code = "MK",
                            Currency = "Denar",
                            CurrencySymbol = "den",
                            CurrencyCode = "MKD"
                        };
                        return Create(new_northMacedonia);
                    }
                    else
                    {
                        var croatia = _repository.Search().Where(e => e.Name == "Croatia").FirstOrDefault();
                        if (croatia == null)
                        {
                            // Carries a preset Id that Create keeps, as with Shqiperia.
                            var new_croatia = new Country
                            {
                                Id = Guid.Parse("fab65db3-0584-4fbc-9851-f4dd8d5e1e34"),
                                Name = "Croatia",
                                Code = "HR",
                                Currency = "Kuna",
                                CurrencySymbol = "kn",
                                CurrencyCode = "HRK"
                            };
                            return Create(new_croatia);
                        }
                        else
                        {
                            var montenegro = _repository.Search().Where(e => e.Name == "Montenegro").FirstOrDefault();
                            if (montenegro == null)
                            {
                                // Preset Id kept by Create; the currency values match the Kosova
                                // entry.
                                var new_montenegro = new Country
                                {
                                    Id = Guid.Parse("5b21378d-cf75-47e9-a0a3-1791705a2f83"),
                                    Name = "Montenegro",
                                    Code = "ME",
                                    Currency = "Euro",
                                    CurrencySymbol = "€",
                                    CurrencyCode = "EUR"
                                };
                                return Create(new_montenegro);
                            }
                            else
                            {
                                var serbia = _repository.Search().Where(e => e.Name == "Serbia").FirstOrDefault();
                                if (serbia == null)
                                {
                                    // Last entry in the chain; its preset Id is kept by Create.
                                    var new_serbia = new Country
                                    {
                                        Id = Guid.Parse("773ccd5e-7ee0-4c0d-9469-6d132d8c6c7f"),
                                        Name = "Serbia",
                                        Code = "RS",
                                        Currency = "Dinar",
                                        CurrencySymbol = "DIN",
                                        CurrencyCode = "RSD"
                                    };
                                    return Create(new_serbia);
                                }

                                // Reached only when all six names exist. It returns the Kosova
                                // record found by the first lookup, not the last country checked.
                                return country;
                            }
                        }

                    }
                }
            }

          
        }
    }
}
