/*
 * Describes one pricing rule as a time type, two time values and a price.
 */
namespace Dralaza.Pos.Entities
{
    public class PriceRule
    {
        public TimeType timeType { get; set; }
        public double firstTimeValue { get; set; }
        public double secondTimeValue { get; set; }
        public double price { get; set; }
    }
}
