/*
 * Provides create, read, update and delete for vouchers by passing calls straight to the
 * repository. Create assigns a new Id and validates with IsValid(false). Update copies only Name,
 * Value and Active, and only when they differ.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;


namespace Dralaza.Pos.Services
{
    public class VoucherService : IVoucherService
    {

        private readonly IVoucherRepository _repository;

        public VoucherService(IVoucherRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns every voucher, with no active or deleted filtering.
        /// </summary>
        public IEnumerable<Voucher> Search()
        {
            return _repository.Search();
        }

        public Voucher Details(Guid id)
        {
            return _repository.Details(id);
        }

        public Voucher Create(Voucher voucher)
        {
            voucher.Id = Guid.NewGuid();
            voucher.IsValid(false);
            return _repository.Create(voucher);
        }

        /// <summary>
        /// Only Name, Value and Active are compared and copied. The entity is validated and saved
        /// only when one of them changed.
        /// </summary>
        public Voucher Update(Guid id, Voucher voucher)
        {
            var updated = false;
            var entity = Details(id);
            if (entity.Name != voucher.Name)
            {
                updated = true;
                entity.Name = voucher.Name;
            }
            if (entity.Value != voucher.Value)
            {
                updated = true;
                entity.Value = voucher.Value;
            }
            if (entity.Active != voucher.Active)
            {
                updated = true;
                entity.Active = voucher.Active;
            }
            if (updated)
            {
                entity.IsValid(false);
                entity = _repository.Update(entity);
            }
            return entity;
        }

        /// <summary>
        /// Hard delete with no soft-delete fallback, so any repository exception reaches the
        /// caller.
        /// </summary>
        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
    }
}
