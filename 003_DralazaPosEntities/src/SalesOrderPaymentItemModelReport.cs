/*
 * Holds one item row of a payment report: name, quantity, total price, and the latest quantity
 * change with its time.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderPaymentItemModelReport
    {
        public string Name { get; set; }
        public double Quantity { get; set; }
        public double TotalPrice { get; set; }
        public double LastQuantity { get; set; }
        public double LastUpdatedQuantity { get; set; }
        public DateTime? LastUpdated { get; set; }
    }
}
