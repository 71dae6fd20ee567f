/*
 * Holds a product sales report's rows and works out its totals each time they are read, counting
 * only rows that are not combo items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class ProductSalesReportModel
    {
        public Guid Id { get; set; }
        public List<ProductSalesReportItemModel> Items { get; set; }

        public double? TotalQuantity
        {
            get
            {
                // Null Items yields null and an empty list yields 0. For example, a row of
                // quantity 2 plus a combo row of quantity 1 gives 2. The other two totals filter
                // the same way.
                return Items?.Where(e => !e.IsComboItem).Sum(e => e.Quantity);
            }
        }
        public double? TotalSubtotalPerUnit
        {
            get
            {
                return Items?.Where(e => !e.IsComboItem).Sum(e => e.SubtotalPerUnit);
            }
        }
        public double? Total
        {
            get
            {
                return Items?.Where(e => !e.IsComboItem).Sum(e => e.Total);
            }
        }

    }
}
