/*
 * A product line in a stock change document, with its category id and name and a quantity. IsValid
 * returns this instance.
 */
using Dralaza.Pos.Entities.Contracts;
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class StockChangeReportItemProduct : IEntity
    {
        public Guid Id { get; set; }

        public string ProductName { get; set; }
        public Guid CategoryId { get; set; }

        public string CategoryName { get; set; }

        public double Quantity { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
