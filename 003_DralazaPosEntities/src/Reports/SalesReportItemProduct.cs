/*
 * A product line in a sales document, with category, optional parent category and optional unit,
 * plus quantity and total. IsValid returns this instance.
 */
using Dralaza.Pos.Entities.Contracts;
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesReportItemProduct: IEntity
    {
        public Guid Id { get; set; }

        public string ProductName { get; set; }

        public Guid CategoryId { get; set; }

        public string CategoryName { get; set; }

        /// <summary>
        /// Null when the category has no parent.
        /// </summary>
        public Guid? CategoryParentId { get; set; }

        public string CategoryParentName { get; set; }

        public Guid? UnitId { get; set; }
        public string UnitName { get; set; }

        public double Quantity { get; set; }

        public double Total { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
