/*
 * Lists one product with a quantity inside a group of related orders.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesOrdersRelationItemsModel
    {
        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        public double Quantity { get; set; }
    }
}
