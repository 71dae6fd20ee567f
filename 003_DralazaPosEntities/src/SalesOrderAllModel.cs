/*
 * Bundles one sales order with lists of its items, products and product items, so that they travel
 * together as a single object.
 */
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderAllModel
    {
        public List<Product> Product { get; set; }
        public List<ProductItem> ProductItem { get; set; }
        public List<SalesOrderItem> SalesOrderItem { get; set; }
        public SalesOrder SalesOrder { get; set; }
    }
}
