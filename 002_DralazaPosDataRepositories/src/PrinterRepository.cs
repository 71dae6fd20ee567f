/*
 * Seeds reference data for fiscal printing: the terminal's default language and country, fiscal
 * printer types per country, and extra languages. SetFiscalPrintersAndLanguage reads the first
 * configuration row, fills a missing language with the one coded sq and a missing country with
 * Kosova, creating that country if needed. When Kosova lacks the FP550H type, it creates that type
 * and assigns it, and the country, to fiscal printers and banks that lack them.
 * SetFiscalPrintersByCountry adds missing printer types for four named countries that must already
 * exist, and both methods save through the shared context in separate steps.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;

namespace Dralaza.Pos.Data.Repositories;

public class PrinterRepository : GenericRepository<Printer>, IPrinterRepository
{
    public PrinterRepository(PosDbContext context) : base(context)
    {
    }

    /// <summary>
    /// Each insert is preceded by a lookup of the same item; a configuration row must exist, or
    /// reading LanguageId throws.
    /// </summary>
    public void SetFiscalPrintersAndLanguage()
    {
        var posConfig = Context.PosConfiguations.FirstOrDefault();
        if (!posConfig.LanguageId.HasValue)
        {
            // The language is only set when one with code sq exists; otherwise LanguageId stays
            // empty and this block runs again on the next call.
            var lang = Context.Language.Where(e => e.Code == "sq").FirstOrDefault();
            if (lang != null)
            {
                posConfig.LanguageId = lang.Id;
                Context.PosConfiguations.Update(posConfig);
                // Any exception from Attach is discarded; the Update calls around it still mark
                // the configuration as modified.
                try
                {
                    Context.PosConfiguations.Attach(posConfig);
                }
                catch
                {
                }
                // The language change is written by the SaveChanges below.
                Context.PosConfiguations.Update(posConfig);
                Context.SaveChanges();
            }
        }
        if (!posConfig.CountryId.HasValue)
        {
            // The country is matched by name; when missing it is created with a fresh Guid and
            // inserted by the SaveChanges below together with the configuration change.
            var country = Context.Countries.Where(e => e.Name == "Kosova").FirstOrDefault();
            if (country == null)
            {
                country = new Country()
                {
                    Id = Guid.NewGuid(),
                    Name = "Kosova",
                    Code = "KS",
                    Currency = "Euro",
                    CurrencySymbol = "€",
                    CurrencyCode = "EUR"
                };
                Context.Countries.Add(country);
            }
            posConfig.CountryId = country.Id;
            try
            {
                Context.PosConfiguations.Attach(posConfig);
            }
            catch
            {
            }
            Context.PosConfiguations.Update(posConfig);
            Context.SaveChanges();

            // The FP550H type is looked up only under this country; when it is absent, this block
            // also backfills printers and banks.
            var fp550h = Context.FiscalPrinterTypes.Where(e => e.CountryId == country.Id && e.NormalizedName == "fp550h")
                .FirstOrDefault();
            if (fp550h == null)
            {
                var ft = new FiscalPrinterType()
                {
                    Id = Guid.NewGuid(),
                    Name = "FP550H",
                    NormalizedName = "fp550h",
                    CountryId = country.Id,
                };
                Context.FiscalPrinterTypes.Add(ft);
                // The printer type filter runs in the database; the empty-id check runs in memory
                // after AsEnumerable, as does the bank filter, which loads every bank.
                var printers = Context.Printers.Where(e => e.PrinterType == PrinterType.Fiscal).AsEnumerable()
                    .Where(e => e.FiscalPrinterTypeId.IsNullOrEmpty());
                foreach (var printer in printers)
                {
                    try
                    {
                        Context.Printers.Attach(printer);
                    }
                    catch
                    {
                    }
                    // With the printer attached, the new type id is written by the SaveChanges at
                    // the end of this block.
                    printer.FiscalPrinterTypeId = ft.Id;
                }
                var banks = Context.Banks.AsEnumerable().Where(e => e.CountryId.IsNullOrEmpty());
                foreach (var bank in banks)
                {
                    try
                    {
                        Context.Banks.Attach(bank);
                    }
                    catch
                    {
                    }
                    // Banks with no country are given this one, the same way printers were given
                    // the type.
                    bank.CountryId = country.Id;
                }
                // This SaveChanges writes the printer type, printer and bank changes.
                Context.SaveChanges();
            }
        }
        // A language coded sq_al is created only when none exists, independent of the
        // configuration checks above.
        var al = Context.Language.Where(e => e.Code == "sq_al").FirstOrDefault();
        if (al == null)
        {
            var lang = new Language()
            {
                Active = true,
                Name = "SHQIP AL",
                Code = "sq_al",
                Id = new Guid()
            };
            try
            {
                Context.Language.Attach(lang);
            }
            catch
            {
            }
            Context.SaveChanges();
        }
        // The Greek language follows the same pattern with code gr.
        var gr = Context.Language.Where(e => e.Code == "gr").FirstOrDefault();
        if (gr == null)
        {
            var lang = new Language()
            {
                Active = true,
                Name = "Greek",
                Code = "gr",
                Id = new Guid()
            };
            try
            {
                Context.Language.Attach(lang);
            }
            catch
            {
            }
            Context.SaveChanges();
        }
    }

    /// <summary>
    /// Adds any missing fiscal printer types for Kosova, Shqiperia, North Macedonia and Montenegro,
    /// each looked up by country id and normalized name, then saves them all in one SaveChanges.
    /// </summary>
    public void SetFiscalPrintersByCountry()
    {
        // The countries are not created here; ks, shq, nmac and me must already exist or the Id
        // lookups throw.
        var ks = Context.Countries.Where(e => e.Name == "Kosova").FirstOrDefault();
        // fp550h
        var fp550h = Context.FiscalPrinterTypes.Where(e => e.CountryId == ks.Id && e.NormalizedName == "fp550h").FirstOrDefault();
        // New types get a fresh Guid and a display name; nothing is written until the single
        // SaveChanges at the end.
        if (fp550h == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "FP550H",
                NormalizedName = "fp550h",
                CountryId = ks.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }
        // delioprime
        var delioprime = Context.FiscalPrinterTypes.Where(e => e.CountryId == ks.Id && e.NormalizedName == "delioprime").FirstOrDefault();
        if (delioprime == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "Delioprime",
                NormalizedName = "delioprime",
                CountryId = ks.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }
        //fp15
        var fp15 = Context.FiscalPrinterTypes.Where(e => e.CountryId == ks.Id && e.NormalizedName == "fp15").FirstOrDefault();
        if (fp15 == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "FP15",
                NormalizedName = "fp15",
                CountryId = ks.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }
        // SHQ
        var shq = Context.Countries.Where(e => e.Name == "Shqiperia").FirstOrDefault();
        //aed
        var aed = Context.FiscalPrinterTypes.Where(e => e.CountryId == shq.Id && e.NormalizedName == "aed").FirstOrDefault();
        // Shqiperia gets three types: AED, BNT and fature.al, whose display name equals its
        // normalized name.
        if (aed == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "AED",
                NormalizedName = "aed",
                CountryId = shq.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }
        // bnt
        var bnt = Context.FiscalPrinterTypes.Where(e => e.CountryId == shq.Id && e.NormalizedName == "bnt").FirstOrDefault();
        if (bnt == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "BNT",
                NormalizedName = "bnt",
                CountryId = shq.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }
        // fature.al
        var fatureal = Context.FiscalPrinterTypes.Where(e => e.CountryId == shq.Id && e.NormalizedName == "fature.al").FirstOrDefault();
        if (fatureal == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "fature.al",
                NormalizedName = "fature.al",
                CountryId = shq.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }
        // NMAC
        var nmac = Context.Countries.Where(e => e.Name == "North Macedonia").FirstOrDefault();
        //pf550
        var pf550 = Context.FiscalPrinterTypes.Where(e => e.CountryId == nmac.Id && e.NormalizedName == "pf550").FirstOrDefault();
        // North Macedonia gets only PF550.
        if (pf550 == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "PF550",
                NormalizedName = "pf550",
                CountryId = nmac.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }
        // ME
        var me = Context.Countries.Where(e => e.Name == "Montenegro").FirstOrDefault();
        //mojafirma.me
        var mojafirma = Context.FiscalPrinterTypes.Where(e => e.CountryId == me.Id && e.NormalizedName == "mojafirma.me").FirstOrDefault();
        // Montenegro gets only mojafirma.me.
        if (mojafirma == null)
        {
            var ft = new FiscalPrinterType()
            {
                Id = Guid.NewGuid(),
                Name = "mojafirma.me",
                NormalizedName = "mojafirma.me",
                CountryId = me.Id,
            };
            Context.FiscalPrinterTypes.Add(ft);
        }

        // Writes every type added above in one call.
        Context.SaveChanges();
    }
}
