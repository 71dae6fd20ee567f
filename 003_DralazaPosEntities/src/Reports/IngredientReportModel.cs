/*
 * Describes one ingredient line with quantity, unit, price, percent discount, category and
 * delivery type, and derives its discounted value.
 */
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class IngredientReportModel
    {
        public string Name { get; set; }
        public double Value { get; set; }
        public double? Price { get; set; }
        public double Discount { get; set; }
        public string Category { get; set; }
        public int CategoryType { get; set; }
        public DeliveryType DeliveryType { get; set; }
        public double? Quantity { get; set; }

        public string Unit { get; set; }
        /// <summary>
        /// Value times Price (0 when unset), reduced by Discount percent; e.g. Value 2, Price 5,
        /// Discount 10 gives 2 * 5 * 0.9 = 9.
        /// </summary>
        public double TotalCurrentPrice => Value * Price.GetValueOrDefault() * ((100 - Discount)/100);
    }
}
