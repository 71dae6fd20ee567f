/*
 * One product value point: optional time, name, value, quantity, VAT value and unit name.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesProductValues
    {
        public DateTime? Time { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
        public double Quantity { get; set; }
        public double VatValue { get; set; }
        public string UnitName { get; set; }
    }
}
