/*
 * A product line in a purchase document with category id and name, quantity and unit price. No
 * line total is derived, and IsValid returns this instance.
 */
using Dralaza.Pos.Entities.Contracts;
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class PurchasesReportItemProduct: IEntity
    {
        public Guid Id { get; set; }

        public string ProductName { get; set; }

        public Guid CategoryId { get; set; }

        public string CategoryName { get; set; }

        public double Quantity { get; set; }

        public double PricePerUnit { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
