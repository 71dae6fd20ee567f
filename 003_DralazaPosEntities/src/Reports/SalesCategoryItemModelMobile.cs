/*
 * A single time-stamped value in a category's sales series for mobile.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesCategoryItemModelMobile
    {
        public DateTime Time { get; set; }
        public double Value { get; set; }
    }
}
