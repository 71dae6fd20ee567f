/*
 * Holds sales documents and derives report figures from them: subtotal, VAT and total sums,
 * average order value and the most used table.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesReport : IEntity
    {
        public Guid Id { get; set; }

        public List<SalesReportItem> Items { get; set; }

        public double? TotalSubtotal => Items?.Sum(e => e.SubTotal);

        public double? TotalVatAmount => Items?.Sum(e => e.VatAmount);

        /// <summary>
        /// Mean of SubTotal plus VatAmount; an empty list gives 0 and null Items gives null. E.g.
        /// 10+2 and 20+4 give 18.
        /// </summary>
        public double? AverageOrderValue => Items?.Any() == false ? 0 : Items?.Average(e => (e.SubTotal + e.VatAmount));

        /// <summary>
        /// Groups items by Table and takes the table of the largest group; an empty list gives 0.
        /// </summary>
        public int? MostUsedTable => Items?.Any() == false ? 0 : Items?.GroupBy(x => x.Table).OrderByDescending(x => x.Count()).FirstOrDefault().First().Table;
        public double? Total => Items?.Sum(e => e.Total);


        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
