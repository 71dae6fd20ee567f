/*
 * Manages Bank records on top of a bank repository, with a country repository used only to turn
 * country codes into ids while seeding. Search, Details, Create, Update and Delete pass through to
 * the bank repository, adding name ordering, a fresh Guid on create and field-by-field change
 * detection on update. MigrateBanks seeds a fixed set of banks grouped by country code. It looks
 * each bank up before inserting it, so a bank that is already found is not created again. The two
 * repositories are the only state the class holds.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Services
{
    /// <summary>
    /// All reads and writes go through the two injected repositories; the class keeps no cached
    /// data between calls.
    /// </summary>
    public class BankService : IBankService
    {
        private readonly IBankRepository _repository;
        /// <summary>
        /// Used only by MigrateBanks, to resolve the country codes KS, AL and ME into ids for the
        /// seeded rows.
        /// </summary>
        private readonly ICountryRepository _countryRepository;

        /// <summary>
        /// Neither argument is checked for null here, so a missing repository would only show up
        /// when a method first uses it.
        /// </summary>
        public BankService(IBankRepository repository, ICountryRepository countryRepository)
        {
            _repository = repository;
            _countryRepository = countryRepository;
        }

        /// <summary>
        /// With no country given, returns every bank sorted by Name; otherwise returns only banks
        /// whose CountryId equals the argument, also sorted by Name. The branch is chosen by the
        /// IsNullOrEmpty extension, so an id it treats as empty means no filter at all rather than
        /// a filter that matches nothing. Ordering is applied after filtering in both branches.
        /// </summary>
        public IEnumerable<Bank> Search(Guid? countryId)
        {
            if(countryId.IsNullOrEmpty())
            return _repository.Search().OrderBy(e => e.Name);
            return _repository.Search().Where(e => e.CountryId == countryId).OrderBy(e => e.Name);
        }
        /// <summary>
        /// Update relies on this method to load the stored row that it edits.
        /// </summary>
        public Bank Details(Guid id)
        {
            return _repository.Details(id);
        }
        /// <summary>
        /// Any Id already on the incoming bank is overwritten with a new Guid before saving, so
        /// callers cannot choose the key. The returned value is whatever the repository's Create
        /// gives back.
        /// </summary>
        public Bank Create(Bank bank)
        {
            bank.Id = Guid.NewGuid();
            return _repository.Create(bank);
        }
        /// <summary>
        /// Copies only Name, Code and Active from the incoming bank onto the stored one. Logo,
        /// CountryId and the incoming bank's own Id are ignored, so the id argument alone decides
        /// which row changes. For example, if only Code differs, haveChanges becomes true and the
        /// repository's Update runs once. If all three fields match, no write happens and the
        /// stored entity is returned as loaded.
        /// </summary>
        public Bank Update(Guid id, Bank bank)
        {
            var dbBank = Details(id);
            // Stays false unless some compared field differs, so a request carrying identical
            // values causes no repository write.
            var haveChanges = false;
            if (dbBank.Name != bank.Name)
            {
                dbBank.Name = bank.Name;
                haveChanges = true;
            }
            if (dbBank.Code != bank.Code)
            {
                dbBank.Code = bank.Code;
                haveChanges = true;
            }
            if (dbBank.Active != bank.Active)
            {
                dbBank.Active = bank.Active;
                haveChanges = true;
            }
            if (haveChanges)
            {
                // The loaded entity is passed rather than the incoming object, so the write
                // carries the merged values, including the fields this method never touches.
                _repository.Update(dbBank);
            }
            // Returned whether or not a write happened, so the caller always receives the entity
            // as it now stands.
            return dbBank;
        }
        /// <summary>
        /// No existence check is made here; what happens for an unknown id is left to the
        /// repository.
        /// </summary>
        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
        /// <summary>
        /// Seeds a fixed catalogue of banks for the countries coded KS, AL and ME, each with Code
        /// equal to Name and a logo file name. Each entry repeats one pattern: query for an
        /// existing bank, then create it only when the query returns nothing, so a repeated run
        /// adds only the entries that are still missing. Paysera, Swinto and POK are created
        /// inactive; all the others are active.
        /// </summary>
        public void MigrateBanks()
        {
            // The country must be fetched before the bank checks, because its id is both part of
            // the lookup and the CountryId of new rows. If no country has code KS, countryKsId is
            // null, so the checks below compare against null and any banks created here carry no
            // country.
            var countryKs = _countryRepository.Search().Where(c => c.Code == "KS").FirstOrDefault();
            var countryKsId = countryKs?.Id;
            // A match needs both the name and the country, so a Paysera row stored under another
            // country does not prevent one being created for KS.
            var paysera = _repository.Search().Where(e => e.Name == "Paysera" && e.CountryId == countryKsId).FirstOrDefault();
            if(paysera == null)
            {

                // A fresh Guid is set here because the repository's Create is called directly,
                // bypassing this class's Create, which would otherwise assign the Id.
                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Paysera",
                    Code = "Paysera",
                    Active = false,
                    Logo = "paysera.png",
                    CountryId = countryKs?.Id
                });
            }
            var swinto = _repository.Search().Where(e => e.Name == "Swinto"&& e.CountryId == countryKsId).FirstOrDefault();
            if (swinto == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Swinto",
                    Code = "Swinto",
                    Active = false,
                    Logo = "swinto.png",
                    CountryId = countryKs?.Id
                });
            }
            var ibas = _repository.Search().Where(e => e.Name == "Ibas").FirstOrDefault();
            if (ibas == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Ibas",
                    Code = "Ibas",
                    Active = true,
                    Logo = "ibas.jpg",
                    CountryId = countryKs?.Id
                });
            }
            var Credins = _repository.Search().Where(e => e.Name == "Credins" && e.CountryId == countryKsId).FirstOrDefault();
            if (Credins == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Credins",
                    Code = "Credins",
                    Active = true,
                    Logo = "credins.png",
                    CountryId = countryKs?.Id
                });
            }
            // The same lookup-then-seed pattern repeats for code AL, which has only POK seeded
            // under it.
            var countryAl = _countryRepository.Search().Where(c => c.Code == "AL").FirstOrDefault();
            var countryAlId = countryAl?.Id;
            var POK = _repository.Search().Where(e => e.Name == "POK" && e.CountryId == countryAlId).FirstOrDefault();
            if (POK == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "POK",
                    Code = "POK",
                    Active = false,
                    Logo = "pok-bank.png",
                    CountryId = countryAl?.Id
                });
            }
            // Every remaining bank is seeded under the country with code ME, using countryMeId
            // both in the existence check and as the CountryId of new rows.
            var countryMe = _countryRepository.Search().Where(c => c.Code == "ME").FirstOrDefault();
            var countryMeId = countryMe?.Id;
            var Addiko_bank = _repository.Search().Where(e => e.Name == "Addiko bank" && e.CountryId == countryMeId).FirstOrDefault();
            if (Addiko_bank == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Addiko bank",
                    Code = "Addiko bank",
                    Active = true,
                    Logo = "addiko.png",
                    CountryId = countryMe?.Id
                });
            }
            var Adriatic_bank = _repository.Search().Where(e => e.Name == "Adriatic bank" && e.CountryId == countryMeId).FirstOrDefault();
            if (Adriatic_bank == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Adriatic bank",
                    Code = "Adriatic bank",
                    Active = true,
                    Logo = "adriatic.png",
                    CountryId = countryMe?.Id
                });
            }
            var AtlasMont_banka = _repository.Search().Where(e => e.Name == "AtlasMont Banka" && e.CountryId == countryMeId).FirstOrDefault();
            if (AtlasMont_banka == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "AtlasMont Banka",
                    Code = "AtlasMont Banka",
                    Active = true,
                    Logo = "atlasbank.png",
                    CountryId = countryMe?.Id
                });
            }
            var Crnogorska_komercijalna_banka = _repository.Search().Where(e => e.Name == "Crnogorska komercijalna banka" && e.CountryId == countryMeId).FirstOrDefault();
            if (Crnogorska_komercijalna_banka == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Crnogorska komercijalna banka",
                    Code = "Crnogorska komercijalna banka",
                    Active = true,
                    Logo = "ckb.png",
                    CountryId = countryMe?.Id
                });
            }
            var Erste_Bank_AD_Podgorica = _repository.Search().Where(e => e.Name == "Erste Bank AD Podgorica" && e.CountryId == countryMeId).FirstOrDefault();
            if (Erste_Bank_AD_Podgorica == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Erste Bank AD Podgorica",
                    Code = "Erste Bank AD Podgorica",
                    Active = true,
                    Logo = "erste-group-60.png",
                    CountryId = countryMe?.Id
                });
            }
            var Hipotekarna_banka = _repository.Search().Where(e => e.Name == "Hipotekarna banka" && e.CountryId == countryMeId).FirstOrDefault();
            if (Hipotekarna_banka == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Hipotekarna banka",
                    Code = "Hipotekarna banka",
                    Active = true,
                    Logo = "hipotekarna.png",
                    CountryId = countryMe?.Id
                });
            }
            var Prva_banka_Crne_Gore = _repository.Search().Where(e => e.Name == "Prva banka Crne Gore" && e.CountryId == countryMeId).FirstOrDefault();
            if (Prva_banka_Crne_Gore == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Prva banka Crne Gore",
                    Code = "Prva banka Crne Gore",
                    Active = true,
                    Logo = "PrvaBankaCrneGoreLogo.png",
                    CountryId = countryMe?.Id
                });
            }
            var NLB_Banka_Podgorica = _repository.Search().Where(e => e.Name == "NLB Banka Podgorica" && e.CountryId == countryMeId).FirstOrDefault();
            if (NLB_Banka_Podgorica == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "NLB Banka Podgorica",
                    Code = "NLB Banka Podgorica",
                    Active = true,
                    Logo = "dralaza_logot_POS-04.png",
                    CountryId = countryMe?.Id
                });
            }
            var Invest_Banka_Montenegro = _repository.Search().Where(e => e.Name == "Invest Banka Montenegro" && e.CountryId == countryMeId).FirstOrDefault();
            if (Invest_Banka_Montenegro == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Invest Banka Montenegro",
                    Code = "Invest Banka Montenegro",
                    Active = true,
                    Logo = "ibm.png",
                    CountryId = countryMe?.Id
                });
            }
            var Podgorička_banka = _repository.Search().Where(e => e.Name == "Podgorička banka" && e.CountryId == countryMeId).FirstOrDefault();
            if (Podgorička_banka == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Podgorička banka",
                    Code = "Podgorička banka",
                    Active = true,
                    Logo = "societe-generale.png",
                    CountryId = countryMe?.Id
                });
            }
            var Lovce_banka = _repository.Search().Where(e => e.Name == "Lovćen banka AD" && e.CountryId == countryMeId).FirstOrDefault();
            if (Lovce_banka == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Lovćen banka AD",
                    Code = "Lovćen banka AD",
                    Active = true,
                    Logo = "lovce.png",
                    CountryId = countryMe?.Id
                });
            }
            var Zapad_banka_AD = _repository.Search().Where(e => e.Name == "Zapad banka AD" && e.CountryId == countryMeId).FirstOrDefault();
            if (Zapad_banka_AD == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Zapad banka AD",
                    Code = "Zapad banka AD",
                    Active = true,
                    Logo = "zapad.png",
                    CountryId = countryMe?.Id
                });
            }
            var ZIRAAT_Bank_Montenegro = _repository.Search().Where(e => e.Name == "ZIRAAT Bank Montenegro" && e.CountryId == countryMeId).FirstOrDefault();
            if (ZIRAAT_Bank_Montenegro == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "ZIRAAT Bank Montenegro",
                    Code = "ZIRAAT Bank Montenegro",
                    Active = true,
                    Logo = "ziraat.png",
                    CountryId = countryMe?.Id
                });
            }
            var Universal_Capital_Bank = _repository.Search().Where(e => e.Name == "Universal Capital Bank AD Podgorica" && e.CountryId == countryMeId).FirstOrDefault();
            if (Universal_Capital_Bank == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Universal Capital Bank AD Podgorica",
                    Code = "Universal Capital Bank AD Podgorica",
                    Active = true,
                    Logo = "universal-capital.png",
                    CountryId = countryMe?.Id
                });
            }
            // Glovo is the last entry and is stored as a Bank like the others. Adding another seed
            // means repeating this lookup-and-create block with its own name, code, logo and
            // country id, placed after the line that resolves that country.
            var Glovo = _repository.Search().Where(e => e.Name == "Glovo" && e.CountryId == countryMeId).FirstOrDefault();
            if (Glovo == null)
            {

                _repository.Create(new Bank
                {
                    Id = Guid.NewGuid(),
                    Name = "Glovo",
                    Code = "Glovo",
                    Active = true,
                    Logo = "glovo.png",
                    CountryId = countryMe?.Id
                });
            }
        }
    }
}
