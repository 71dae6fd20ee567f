/*
 * Article payload for the broker: tenant and organizational unit ids plus a list of id-and-name
 * items, the item type that IProductRepository.GetAllArticles returns.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.MessageBroker.Models
{
    public class ProductSyncItem
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
    public class ProductSyncModel
    {
        public Guid TenantId { get; set; }
        public Guid OrganizationalUnitId { get; set; }
        public List<ProductSyncItem> Items { get; set; }
    }
}
