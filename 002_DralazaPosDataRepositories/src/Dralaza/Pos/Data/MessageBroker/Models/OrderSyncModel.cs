/*
 * Order payload for the message broker: order header fields plus tenant and organizational unit
 * ids. The order lines use the ProductItem model from this same namespace.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.MessageBroker.Models
{
    public class OrderSyncModel
    {
        public Guid Id { get; set; }
        public Guid TenantId { get; set; }
        public int? OrderNumber { get; set; }
        public Guid OrganizationalUnitId { get; set; }
        public bool IsFree { get; set; }
        public Guid? BankId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// Each line carries product id, VAT, quantity, price and name.
        /// </summary>
        public IEnumerable<ProductItem> Items { get; set; }
    }
}
