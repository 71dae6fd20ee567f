/*
 * One sales category for mobile, with its timed values and an Interval setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesCategoryModelMobile
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Sum of the item values, or 0 when Items is null.
        /// </summary>
        public double Total => Items != null? Items.Sum(g => g.Value): 0;
        public int Interval { get; set; }

        public List<SalesCategoryItemModelMobile> Items { get; set; }
    }
}
