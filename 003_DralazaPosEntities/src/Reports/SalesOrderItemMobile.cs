/*
 * One sales order line for mobile: product id and name, quantity and last quantity, unit price,
 * optional total, multi-combo flag and Highlight flag.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesOrderItemMobile
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Null when the line has no parent.
        /// </summary>
        public Guid? ParentId { get; set; }
        public DateTime? LastUpdated { get; set; }
        public double LastQuantity { get; set; }
        public double Quantity { get; set; }
        public Guid productId { get; set; }
        public string ProductName { get; set; }
        public bool IsMultiCombo { get; set; }

        public double PricePerUnit { get; set; }

        public double? Total { get; set; }
        public bool Highlight { get; set; }
    }
}
