/*
 * One product's sales row for a given day and hour: total, unit price, quantity, voucher value and
 * unit, with nullable numbers.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class ProductHourlySalesReportModel
    {
        public string ProductName { get; set; }
        public double? Total { get; set; }
        public double? PricePerUnit { get; set; }
        public double? Quantity { get; set; }
        public DateTime Day { get; set; }
        public DateTime Hour { get; set; }
        public double? VoucherValue { get; set; }
        public string Unit { get; set; }
    }
}
