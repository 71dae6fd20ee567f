/*
 * One product line of a sales document: document date, number and code, product name, quantity,
 * unit price, per-unit VAT and subtotal, line total and last update time.
 */
using Dralaza.Pos.Entities.Contracts;
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class ProductSalesReportItem: IEntity
    {
        public Guid Id { get; set; }

        public DateTime? Date { get; set; }

        public int DocumentNumber { get; set; }

        public string DocumentCode { get; set; }

        public string ProductName { get; set; }

        public double Quantity { get; set; }

        public double PricePerUnit { get; set; }

        /// <summary>
        /// Lines with this flag set are left out of every ProductSalesReport total.
        /// </summary>
        public bool IsComboItem { get; set; }

        public double VatAmountPerUnit { get; set; }

        public double SubtotalPerUnit { get; set; }

        public double Total { get; set; }

        public DateTime? LastUpdated { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
