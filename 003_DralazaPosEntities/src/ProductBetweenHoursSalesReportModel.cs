/*
 * Holds one product's sales row for a time window: total, unit price, quantity, voucher value and
 * unit, with all numbers nullable.
 */
namespace Dralaza.Pos.Entities
{
    public class ProductBetweenHoursSalesReportModel
    {
        public string ProductName { get; set; }
        public double? Total { get; set; }
        public double? PricePerUnit { get; set; }
        public double? Quantity { get; set; }
        public double? VoucherValue { get; set; }
        public string Unit { get; set; }
    }
}
