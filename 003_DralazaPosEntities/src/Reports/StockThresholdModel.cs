/*
 * A product's quantity beside its optional stock threshold, with product name and unit.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class StockThresholdModel
    {
        public Guid Id { get; set; }
        public string Product { get; set; }
        public string Unit { get; set; }
        public double Quantity { get; set; }
        public double? StockThreshold { get; set; }
    }
}
