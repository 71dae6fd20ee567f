/*
 * One product's sold quantity and total on a date, with its type and category name.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class ProductIntervalModelReport
    {
        public DateTime Date { get; set; }
        public string Name { get; set; }
        public double Quantity { get; set; }
        public double Total { get; set; }
        public ProductType ProductType { get; set; }
        public string Category { get; set; }
    }
}
