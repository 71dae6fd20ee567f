/*
 * One purchase document: date, number, code, description, vendor id and name, vendor invoice
 * number, product lines, and stored subtotal, VAT and total. PurchasesReport adds up those three
 * amounts, and nothing here derives them from the lines.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class PurchasesReportItem: IEntity
    {
        public Guid Id { get; set; }

        public DateTime Date { get; set; }

        public int Number { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public List<PurchasesReportItemProduct> Products { get; set; }

        public Guid VendorId { get; set; }

        public string VendorName { get; set; }

        public string InvoiceNumber { get; set; }

        public double SubTotal { get; set; }

        public double VatAmount { get; set; }

        public double Total { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
