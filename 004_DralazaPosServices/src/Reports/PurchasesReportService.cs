/*
 * Builds a purchases report for a date range from vendor purchases that are neither drafts nor
 * cancelled, optionally narrowed to one vendor. Purchases come from one query, and each purchase's
 * items, with product and category, come from a separate query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports
{
    public class PurchasesReportService : IPurchasesReportService
    {
        private readonly IVendorPurchaseRepository _vendorPurchaseRepository;
        private readonly IVendorPurchaseItemRepository _vendorPurchaseItemRepository;

        public PurchasesReportService(IVendorPurchaseRepository vendorPurchaseRepository, IVendorPurchaseItemRepository vendorPurchaseItemRepository)
        {
            _vendorPurchaseRepository = vendorPurchaseRepository;
            _vendorPurchaseItemRepository = vendorPurchaseItemRepository;
        }
        /// <summary>
        /// Both dates are inclusive and compared with their time of day. With toDate 31 March
        /// 00:00, a purchase dated 31 March 14:00 is left out. Passing Guid.Empty as vendorId
        /// includes every vendor.
        /// </summary>
        public PurchasesReport Generate(DateTime fromDate, DateTime toDate, Guid vendorId)
        {

            PurchasesReport report = new PurchasesReport();
            report.Items = new List<PurchasesReportItem>();

            // Include loads Vendor with each purchase, so the mapping below can read Vendor.Id and
            // Vendor.Name.
            var purchases = _vendorPurchaseRepository.Search().Include(e => e.Vendor)
                .Where(e => e.Date >= fromDate && e.Date <= toDate && e.Status != DocumentStatus.Draft && e.Status != DocumentStatus.Cancelled);
                
            if (vendorId != Guid.Empty)
            {
                purchases = purchases.Where(e => e.VendorId == vendorId);
            }

            // ToList runs the purchase query once, before the item query for each purchase starts.
            foreach (VendorPurchase purchase in purchases.ToList())
            {
              // A missing SubTotal or VatAmount becomes 0, while Total is copied as it is.
              PurchasesReportItem pri = new PurchasesReportItem()
                {
                    Date = purchase.Date.Value,
                    Number = purchase.Number,
                    Code = purchase.Code,
                    Description = purchase.Description,
                    Products = new List<PurchasesReportItemProduct>(),
                    VendorId = purchase.Vendor.Id,
                    VendorName = purchase.Vendor.Name,
                    InvoiceNumber = purchase.InvoiceNumber,
                    SubTotal = purchase.SubTotal.GetValueOrDefault(),
                    VatAmount = purchase.VatAmount.GetValueOrDefault(),
                    Total = purchase.Total
                };

                // Lines are matched by DocumentId and loaded with Product and its Category, which
                // the mapping reads. A purchase with no lines gets an empty Products list.
                List<VendorPurchaseItem> items = _vendorPurchaseItemRepository.Search().Include(p => p.Product).ThenInclude(c => c.Category).Where(e => e.DocumentId == purchase.Id).ToList();

                foreach (VendorPurchaseItem item in items)
                {
                    pri.Products.Add(new PurchasesReportItemProduct()
                    {
                        Id = item.Product.Id,
                        ProductName = item.Product.Name,
                        CategoryId = item.Product.Category.Id,
                        CategoryName = item.Product.Category.Name,
                        Quantity = item.Quantity,
                        PricePerUnit = item.PricePerUnit,
                    });
                }
                // Report lines follow the order the database returns purchases in, because the
                // query has no OrderBy.
                report.Items.Add(pri);
            }

            return report;

        }
    }
}
