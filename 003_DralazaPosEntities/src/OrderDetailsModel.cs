/*
 * One order line tied to a payment. Id, PaymentId and Total are non-nullable. The product,
 * quantity, unit price, discount and document item fields are optional.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class OrderDetailsModel
    {
        public Guid Id { get; set; }
        public Guid PaymentId { get; set; }
        public String TransactionKey {get;set;}
        public double Total { get; set; }
        public Guid? ProductId { get; set; }
        public String Name { get; set; }
        public double? Quantity { get; set; }
        public double? PricePerUnit { get; set; }
        public double? Discount { get; set; }
        public Guid? DocumentItemId { get; set; }
        public String Code { get; set; }
    }
}
