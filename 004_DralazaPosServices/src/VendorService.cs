/*
 * Manages vendor records through the repository, enforcing uniqueness of business, fiscal and VAT
 * numbers, email and website whenever one is non-empty. Create and Update both raise a localized
 * conflict exception on the first duplicate found, run IsValid(false), and only then persist.
 * Removal is a hard delete, with a soft delete through the Deleted flag as fallback. Search hides
 * soft-deleted vendors, while Details returns them.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Framework.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Dralaza.Pos.Services
{
    public class VendorService : IVendorService
    {

        private readonly IVendorRepository _repository;
        private readonly PosConfig _posConfig;

        public VendorService(IVendorRepository repository, PosConfig posConfig
            )
        {
            _repository = repository;
            _posConfig = posConfig;
        }

        /// <summary>
        /// Filters out soft-deleted vendors, while Details below returns any vendor by id.
        /// </summary>
        public IEnumerable<Vendor> Search()
        {
            return _repository.Search().Where(e => !e.Deleted);
        }

        public Vendor Details(Guid id)
        {
            return _repository.Details(id);
        }

        public Vendor Create(Vendor vendor)
        {
            vendor.Id = Guid.NewGuid();
            // Duplicate checks query the repository directly, so soft-deleted vendors still
            // reserve their values. The fields are checked in this order and the first clash
            // throws. Null or empty values skip their check, so many vendors may leave a field
            // blank.
            if (!vendor.BusinessNumber.IsNullOrEmpty() && _repository.Search().Any(e => e.BusinessNumber == vendor.BusinessNumber))
            {
                throw new DralazaPosConflictException(_posConfig.Localizator.Get("BusinessNumber already in use", _posConfig.LanguageCode));
            }
            if (!vendor.FiscalNumber.IsNullOrEmpty() && _repository.Search().Any(e => e.FiscalNumber == vendor.FiscalNumber))
            {
                throw new DralazaPosConflictException(_posConfig.Localizator.Get("FiscalNumber already in use", _posConfig.LanguageCode));
            }
            if (!vendor.VatNumber.IsNullOrEmpty() && _repository.Search().Any(e => e.VatNumber == vendor.VatNumber))
            {
                throw new DralazaPosConflictException(_posConfig.Localizator.Get("VatNumber already in use", _posConfig.LanguageCode));
            }
            if (!vendor.Email.IsNullOrEmpty() && _repository.Search().Any(e => e.Email == vendor.Email))
            {
                throw new DralazaPosConflictException(_posConfig.Localizator.Get("Email already in use", _posConfig.LanguageCode));
            }
            if (!vendor.Website.IsNullOrEmpty() && _repository.Search().Any(e => e.Website == vendor.Website))
            {
                throw new DralazaPosConflictException(_posConfig.Localizator.Get("Website already in use", _posConfig.LanguageCode));
            }
            // Validation runs only after all uniqueness checks have passed, right before the
            // insert.
            vendor.IsValid(false);
            return _repository.Create(vendor);
        }

        /// <summary>
        /// Copies each field that differs from the stored entity onto it and persists only if at
        /// least one changed. Otherwise the stored entity is returned untouched. A conflict throws
        /// before the repository update is reached.
        /// </summary>
        public Vendor Update(Guid id, Vendor vendor)
        {
            var updated = false;
            var entity = Details(id);
            if (entity.Name != vendor.Name)
            {
                updated = true;
                entity.Name = vendor.Name;
            }
            if (entity.BusinessNumber != vendor.BusinessNumber)
            {
                // The business, fiscal and VAT number checks exclude the record whose Id equals
                // vendor.Id, while the email and website checks exclude the id argument.
                if (!vendor.BusinessNumber.IsNullOrEmpty() && _repository.Search().Where(e => e.Id != vendor.Id).Any(e => e.BusinessNumber == vendor.BusinessNumber))
                {
                    throw new DralazaPosConflictException(_posConfig.Localizator.Get("BusinessNumber already in use", _posConfig.LanguageCode));
                }
                updated = true;
                entity.BusinessNumber = vendor.BusinessNumber;
            }
            if (entity.FiscalNumber != vendor.FiscalNumber)
            {
                 if (!vendor.FiscalNumber.IsNullOrEmpty() && _repository.Search().Where(e => e.Id != vendor.Id).Any(e => e.FiscalNumber == vendor.FiscalNumber))
                {
                    throw new DralazaPosConflictException(_posConfig.Localizator.Get("FiscalNumber already in use", _posConfig.LanguageCode));
                }
                updated = true;
                entity.FiscalNumber = vendor.FiscalNumber;
            }
            if (entity.VatNumber != vendor.VatNumber)
            {
                if (!vendor.VatNumber.IsNullOrEmpty() && _repository.Search().Where(e => e.Id != vendor.Id).Any(e => e.VatNumber == vendor.VatNumber))
                {
                    throw new DralazaPosConflictException(_posConfig.Localizator.Get("VatNumber already in use", _posConfig.LanguageCode));
                }
                updated = true;
                entity.VatNumber = vendor.VatNumber;
            }
            if (entity.Email != vendor.Email)
            {
                if (!vendor.Email.IsNullOrEmpty() && _repository.Search().Where(e => e.Id != id).Any(e => e.Email == vendor.Email))
                {
                    throw new DralazaPosConflictException(_posConfig.Localizator.Get("Email already in use", _posConfig.LanguageCode));
                }
                updated = true;
                entity.Email = vendor.Email;
            }
            if (entity.Website != vendor.Website)
            {
                if (!vendor.Website.IsNullOrEmpty() && _repository.Search().Any(e => e.Id != id && e.Website == vendor.Website))
                {
                    throw new DralazaPosConflictException(_posConfig.Localizator.Get("Website already in use", _posConfig.LanguageCode));
                }
                updated = true;
                entity.Website = vendor.Website;
            }
            if (entity.ContactPerson != vendor.ContactPerson)
            {
                updated = true;
                entity.ContactPerson = vendor.ContactPerson;
            }
            if (entity.Address != vendor.Address)
            {
                updated = true;
                entity.Address = vendor.Address;
            }
            if (entity.Telephone != vendor.Telephone)
            {
                updated = true;
                entity.Telephone = vendor.Telephone;
            }
            if (entity.Active != vendor.Active)
            {
                updated = true;
                entity.Active = vendor.Active;
            }
            // Deleted is copied only when the incoming value is true, so Update can set the
            // soft-delete flag but never clear it.
            if (vendor.Deleted)
            {
                updated = true;
                entity.Deleted = vendor.Deleted;
            }
            // Validation and the repository write happen once, after all field comparisons.
            if (updated)
            {
                entity.IsValid(false);
                entity = _repository.Update(entity);
            }
            return entity;
        }

        /// <summary>
        /// Any exception from the hard delete triggers the soft-delete path instead of propagating.
        /// </summary>
        public void Delete(Guid id)
        {
            try
            {
                _repository.Delete(id);
            }
            catch
            {
                // The Deleted check in Update fires whenever the passed vendor has it set, so the
                // save happens even if every other field compares equal. The vendor then drops out
                // of Search.
                var vendor = Details(id);
                vendor.Deleted = true;
                Update(id, vendor);
            }
        }
    }
}
