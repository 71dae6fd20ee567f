/*
 * Combines the fields of OrderSyncModel and ProductItem into one row per order line, with ItemId
 * as the line's id. It has no TenantId or OrganizationalUnitId.
 */
using System;

namespace Dralaza.Pos.Data.MessageBroker.Models
{
    public class OrderSyncModelFlat
    {
        public Guid Id { get; set; }
        public int? OrderNumber { get; set; }
        public bool IsFree { get; set; }
        public Guid? BankId { get; set; }
        public DateTime Date { get; set; }
        public Guid ItemId { get; set; }
        public Guid ProductId { get; set; }
        public double Vat { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public string Name { get; set; }
    }
}
