/*
 * Replaces and updates the line items of a vendor purchase document, then returns fresh untracked
 * reads after saving.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Data.Repositories
{
    public class VendorPurchaseItemRepository : GenericRepository<VendorPurchaseItem>, IVendorPurchaseItemRepository
    {
        public VendorPurchaseItemRepository(PosDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Replaces all items of a document: existing items with this DocumentId are deleted and
        /// saved, then the given list is inserted and saved, then the items are read again.
        /// DocumentId is not set here, so the returned list holds only the items whose DocumentId
        /// already matches.
        /// </summary>
        public List<VendorPurchaseItem> CreateItem(System.Guid vendorPurchaseId, List<VendorPurchaseItem> vendorPurchaseItem)
        {

            var VP = Context.VendorPurchaseItems.AsNoTracking().Where(e => e.DocumentId == vendorPurchaseId).AsNoTracking().ToList();
            if (VP.Count > 0)
            {
                Context.VendorPurchaseItems.RemoveRange(VP);
                Context.SaveChanges();
            }
            Context.VendorPurchaseItems.AddRange(vendorPurchaseItem);
            Context.SaveChanges();
            return Context.VendorPurchaseItems.AsNoTracking().Where(e => e.DocumentId == vendorPurchaseId).AsNoTracking().ToList();
        }

        public VendorPurchaseItem UpdateItem(VendorPurchaseItem vendorPurchaseItem)
        {
            Context.VendorPurchaseItems.Update(vendorPurchaseItem);
            Context.SaveChanges();

            // Reads the item again with its Vat included, returning null if no row has that Id.
            return Context.VendorPurchaseItems.AsNoTracking().Include(e => e.Vat).AsNoTracking().Where(e => e.Id == vendorPurchaseItem.Id).FirstOrDefault();
        }
    }
}
