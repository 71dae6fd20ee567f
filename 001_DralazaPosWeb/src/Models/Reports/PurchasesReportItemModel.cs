/*
 * Carries one purchase document in a purchases report: its date, numbering, vendor, invoice number
 * and amounts, plus the product lines it bought.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class PurchasesReportItemModel
    {
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public int Number { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// These are the per-product lines of this purchase; PurchasesReportModel sums only the
        /// document-level amounts, not these lines.
        /// </summary>
        public List<PurchasesReportItemProductModel> Products { get; set; }
        public Guid VendorId { get; set; }
        public string VendorName { get; set; }
        public string InvoiceNumber { get; set; }
        public double SubTotal { get; set; }
        public double VatAmount { get; set; }
        public double Total { get; set; }
    }
}
