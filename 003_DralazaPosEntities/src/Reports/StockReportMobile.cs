/*
 * A product's stock for mobile: id, name, barcode, unit and quantity.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class StockReportMobile
    {
        public Guid Id { get; set; }

        public string Product { get; set; }

        public string Barcode { get; set; }

        public string Unit { get; set; }

        public double Quantity { get; set; }
    }
}
