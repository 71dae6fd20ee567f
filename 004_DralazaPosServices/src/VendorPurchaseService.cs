/*
 * Handles vendor purchase documents over IVendorPurchaseRepository: listing, totals, detail
 * lookup, draft creation, closing, field-by-field update and deletion. New documents start as
 * numbered drafts dated now. Update reloads the stored document with its vendor, copies each
 * differing field onto it and writes back only when something changed. Vendor details come from
 * IVendorService, so the loaded Vendor follows a changed VendorId. Paging and search for the list
 * and its totals are left to the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class VendorPurchaseService : IVendorPurchaseService
    {
        private readonly IVendorPurchaseRepository _repository;
        private readonly IStockRepository _stockRepository;
        private readonly IVendorPurchaseItemService _vendorPurchaseItemService;
        private readonly IProductService _productService;
        private readonly IVendorService _vendorService;
        private readonly PosConfig _posConfig;

        public VendorPurchaseService(IVendorPurchaseRepository repository, IStockRepository stockRepository, IVendorPurchaseItemService vendorPurchaseItemService, 
            IProductService productService, IVendorService vendorService, PosConfig posConfig)
        {
            _repository = repository;
            _stockRepository = stockRepository;
            _vendorPurchaseItemService = vendorPurchaseItemService;
            _productService = productService;
            _vendorService = vendorService;
            _posConfig = posConfig;
        }

        public IEnumerable<VendorPurchase> Search()
        {
            // Vendor and Employee are loaded with each purchase, and results are ordered newest
            // date first.
            return _repository.Search().Include(v => v.Vendor).Include(e=> e.Employee).OrderByDescending(e => e.Date);
        }

        public List<VendorPurchaseListModel> SearchList(DateTime? paginationValue, string searchValue)
        {
            // The pagination date and search text go straight to the repository;
            // VendorPurchasesListTotals takes the same pair, so totals can be requested for the
            // same listing.
            return _repository.VendorPurchasesList(paginationValue, searchValue);
        }

        public VendorPurchase Details(Guid id)
        {
            // Vendor is included, so Update compares against, and returns, an entity with its
            // vendor loaded.
            return _repository.Details(id, query => query.Include(e => e.Vendor));
        }

        public VendorPurchase Create(VendorPurchase vendorPurchase)
        {
            vendorPurchase.Id = Guid.NewGuid();
            // The repository supplies the next number, which is reused for Code: number 42 gives
            // Code DRAFT-42.
            var no = _repository.Number();
            vendorPurchase.Code = $"DRAFT-{no}";
            vendorPurchase.Number = no;
            vendorPurchase.Status = DocumentStatus.Draft;
            vendorPurchase.Date = DateTime.Now;

            // IsValid(false) runs on the fully prepared draft before it is handed to the
            // repository.
            vendorPurchase.IsValid(false);
            return _repository.Create(vendorPurchase);
        }

        public VendorPurchase Close(Guid id)
        {
            return _repository.Close(id);
        }

        public VendorPurchase Update(Guid id, VendorPurchase vendorPurchase)
        {
            var det = Details(id);
            var saveChanges = false;
            if (det.Description != vendorPurchase.Description)
            {
                det.Description = vendorPurchase.Description;
                saveChanges = true;
            }

            if (det.InvoiceNumber != vendorPurchase.InvoiceNumber)
            {
                det.InvoiceNumber = vendorPurchase.InvoiceNumber;
                saveChanges = true;
            }

            if (det.Date != vendorPurchase.Date)
            {
                det.Date = vendorPurchase.Date;
                saveChanges = true;
            }

            if (det.SubTotal != vendorPurchase.SubTotal)
            {
                det.SubTotal = vendorPurchase.SubTotal;
                saveChanges = true;
            }

            // When the vendor changes to a non-null id, the Vendor navigation is reloaded to
            // match; clearing VendorId leaves the previously loaded Vendor on the entity.
            if (det.VendorId != vendorPurchase.VendorId)
            {
                if (vendorPurchase.VendorId != null)
                    det.Vendor = _vendorService.Details(vendorPurchase.VendorId.Value);
                
                det.VendorId = vendorPurchase.VendorId;
                saveChanges = true;
            }

            if (det.VatAmount != vendorPurchase.VatAmount)
            {
                det.VatAmount = vendorPurchase.VatAmount;
                saveChanges = true;
            }

            if (det.Status != vendorPurchase.Status)
            {
                det.Status = vendorPurchase.Status;
                saveChanges = true;
            }

            if (det.EmployeeId != vendorPurchase.EmployeeId)
            {
                det.EmployeeId = vendorPurchase.EmployeeId;
                saveChanges = true;
            }

            if (det.InvoiceDate != vendorPurchase.InvoiceDate)
            {
                det.InvoiceDate = vendorPurchase.InvoiceDate;
                saveChanges = true;
            }

            if (det.PurchaseInvoicePayment != vendorPurchase.PurchaseInvoicePayment)
            {
                det.PurchaseInvoicePayment = vendorPurchase.PurchaseInvoicePayment;
                saveChanges = true;
            }

            if (det.Expense != vendorPurchase.Expense)
            {
                det.Expense = vendorPurchase.Expense;
                saveChanges = true;
            }

            // Repository Update runs only when at least one compared field differed, so an
            // unchanged submission causes no write.
            if (saveChanges)
            {
                _repository.Update(det);
            }

            // IsValid(false) runs whether or not anything was saved.
            det.IsValid(false);
            return det;
        }

        public void Delete(Guid id)
        {
            // Deletion is left wholly to the repository; unlike VatService, there is no
            // soft-delete fallback.
            _repository.Delete(id);
        }

        public VendorPurchaseListTotalsModel VendorPurchasesListTotals(DateTime? paginationValue, string searchValue)
        {
            return _repository.VendorPurchasesListTotals(paginationValue, searchValue);
        }
    }
}
