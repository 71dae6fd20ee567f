/*
 * One order line in a broker order payload: line id, product id, VAT, quantity, price and name.
 */
using System;

namespace Dralaza.Pos.Data.MessageBroker.Models
{
    public class ProductItem
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public double Vat { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public string Name { get; set; }
    }

}
