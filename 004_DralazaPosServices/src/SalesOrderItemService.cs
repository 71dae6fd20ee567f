/*
 * Manages the line items of sales orders on top of the item, order, configuration, employee and
 * table repositories. Read methods return eager-loaded item queries, with or without combo child
 * items. Writes go through single-item Create and Update, or the bulk CreateBulk path, which
 * zeroes certain combo prices, recomputes the order's net subtotal and VAT, and in staff mode
 * checks the employee's food limit before saving. When the limit is exceeded, the order is saved
 * with zero totals and no items, its table status is changed, and a localized exception is thrown.
 * Delete checks the requesting device and removes combo children before the item itself.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Services
{
    /// <summary>
    /// Holds no per-call state; every method works only through the injected collaborators, so one
    /// instance can serve many requests.
    /// </summary>
    public class SalesOrderItemService : ISalesOrderItemService
    {
        private readonly ISalesOrderItemRepository _repository;
        private readonly IProductService _productService;
        private readonly IVatService _vatService;
        private readonly ISalesOrderRepository _salesOrderRepository;
        private readonly IPosConfigurationRepository _configRepository;
        private readonly IEmployeeRepository _employeeRepository;
        private readonly ITableRepository _tableRepository;
        /// <summary>
        /// Supplies the Localizator and LanguageCode used to turn fixed message keys into the
        /// user-facing exception text.
        /// </summary>
        private readonly PosConfig _posConfig;
        public SalesOrderItemService(
            ISalesOrderItemRepository repository,
            IProductService productService,
            IVatService vatService,
            ISalesOrderRepository salesOrderRepository,
            IPosConfigurationRepository configRepository,
            IEmployeeRepository employeeRepository,
            ITableRepository tableRepository,
            PosConfig posConfig)
        {
            _repository = repository;
            _productService = productService;
            _vatService = vatService;
            _salesOrderRepository = salesOrderRepository;
            _configRepository = configRepository;
            _employeeRepository = employeeRepository;
            _tableRepository = tableRepository;
            _posConfig = posConfig;
        }

        /// <summary>
        /// Returns the items of one document that are not combo items, with VAT, product unit,
        /// product VAT and the category's printers loaded. The result is still a query, so it only
        /// hits the database when enumerated.
        /// </summary>
        public IEnumerable<SalesOrderItem> Search(Guid salesOrderId)
        {
            return _repository.Search(null)
                .Where(r => r.DocumentId == salesOrderId && r.IsComboItem==false)
                .Include(g => g.Vat)
                .Include(c => c.Product.Unit)
                .Include(c => c.Product)
                .ThenInclude(e => e.Vat)
                .Include(k => k.Product)
                .ThenInclude(k => k.Category)
                .ThenInclude(k=>k.ProductCategoryPrinters)
                .ThenInclude(k=>k.Printer);
        }

        /// <summary>
        /// Like Search but keeps combo items and also loads each combo item's parent and that
        /// parent's product. Entities come back untracked, so changing them does not mark anything
        /// for saving in the context.
        /// </summary>
        public IEnumerable<SalesOrderItem> SearchAll(Guid salesOrderId)
        {
            return _repository.Search(null)
                .AsNoTracking()
                .Where(r => r.DocumentId == salesOrderId)
                .Include(g => g.Vat)
                .AsNoTracking()
                .Include(c => c.Product)
                .ThenInclude(e => e.Vat)
                .AsNoTracking()
                .Include(k=>k.ComboParent)
                .ThenInclude(k=>k.Product)
                .AsNoTracking()
                .Include(k => k.Product)
                .ThenInclude(k => k.Category)
                .ThenInclude(k=>k.ProductCategoryPrinters)
                .ThenInclude(k => k.Printer)
                .AsNoTracking();
                
        }

        /// <summary>
        /// Same loading shape as SearchAll for several documents at once. Contains on the id list
        /// becomes an IN filter, so an empty list yields no rows.
        /// </summary>
        public IEnumerable<SalesOrderItem> SearchAllMultipleOrders(List<Guid> salesOrderIds)
        {
            return _repository.Search(null)
                .AsNoTracking()
                .Where(r => salesOrderIds.Contains(r.DocumentId))
                .Include(g => g.Vat)
                .AsNoTracking()
                .Include(c => c.Product)
                .ThenInclude(e => e.Vat)
                .AsNoTracking()
                .Include(k => k.ComboParent)
                .ThenInclude(k => k.Product)
                .AsNoTracking()
                .Include(k => k.Product)
                .ThenInclude(k => k.Category)
                .ThenInclude(k => k.ProductCategoryPrinters)
                .ThenInclude(k => k.Printer)
                .AsNoTracking();

        }

        /// <summary>
        /// Matches the id against ComboParentId rather than DocumentId, so it returns the child
        /// items hanging under one parent item.
        /// </summary>
        public IEnumerable<SalesOrderItem> SearchComboItems(Guid salesOrderId)
        {
            return _repository.Search(null)
                .Where(r =>r.ComboParentId == salesOrderId)
                .Include(c => c.Product);
        }

        public SalesOrderItem Details(Guid id)
        {
            return _repository.Details(id, null);
        }

        /// <summary>
        /// Always replaces any incoming Id with a fresh one. It then asks the repository who owns
        /// the order: Item1 is that employee's id and Item2 is the value shown in the message. A
        /// non-admin caller is refused when another employee already holds the order. Admins, and
        /// orders with no owner (null), pass through.
        /// </summary>
        public SalesOrderItem Create(SalesOrderItem salesOrderItem,Guid employeeId,bool isAdmin)
        {
            salesOrderItem.Id = Guid.NewGuid();
            
            var empOfSameOrder=_repository.GetEmployeeIdByOrder(salesOrderItem.SalesOrderId);
       
            if (!isAdmin && empOfSameOrder != null  && employeeId != empOfSameOrder.Item1)
            {
                throw new DralazaGeneralException(String.Format(_posConfig.Localizator.Get("Tavolina eshte zene nga: {0}", _posConfig.LanguageCode), empOfSameOrder.Item2));
            }
            salesOrderItem.LastUpdated= DateTime.Now;
            return _repository.Create(salesOrderItem);
        }

        /// <summary>
        /// Bulk save of all items for one document. The repository call loads the order, its stored
        /// items and the products for the given product ids in one go, and those lists drive all
        /// the pricing below. The method returns an empty list and saves nothing when no order is
        /// found.
        /// </summary>
        public List<SalesOrderItemFetchModel> CreateBulk(Guid documentId, Guid employeeId, List<SalesOrderItem> salesOrderItemsAll,bool IsAdmin,string deviceId,Guid currentEmployeeId, Guid? ClId,bool staffFlag=false)
        {
            var productIds = salesOrderItemsAll.Select(g => (Guid?)g.ProductId).ToList();
            var orderData = _repository.GetOrderItems(productIds, documentId, true, employeeId, IsAdmin, deviceId, salesOrderItemsAll,currentEmployeeId);
            
            var salesOrder = orderData.SalesOrder;
            var itemsInDb = orderData.SalesOrderItem.Select(g => new { g.Id, g.ProductId, g.Quantity, g.LastUpdated,g.IsComboItem,g.ComboParentId,g.LastUpdatedQuantity }).Distinct().ToList();
            List<Guid> comboIds = new List<Guid>();
            var products = orderData.Product;
            List<SalesOrderItem> allProductsFromDb = (orderData.SalesOrderItem);
            // Every incoming item is recorded in comboIds here, so it ends up in comboProducts
            // below. Items whose product is a ComboItem priced only when active or only when last
            // in the combo are forced to a zero unit price, so they add nothing to the totals.
            salesOrderItemsAll.ForEach(g =>
            {
                
                comboIds.Add(g.Id);
                if(products.Where(gg=>g.ProductId==gg.Id && gg.ProductType==ProductType.ComboItem && (gg.PriceType==PriceType.OnlyWhenItemIsActive|| gg.PriceType == PriceType.OnlyWhenItemIsLastInCombo)).Any())
                {
                    g.PricePerUnit = 0;
                }
            });
            List<SalesOrderItem> itemsInDbAll = allProductsFromDb;
            
            comboIds.Add(Guid.Empty);
            List<SalesOrderItem> salesOrderItems = salesOrderItemsAll.Where(g => !comboIds.Contains(g.Id)).ToList();
            // Keeps the items with an empty id or one listed in comboIds, but only if their
            // product was among those loaded. Items with an unknown product are left out of the
            // save.
            var comboProducts= salesOrderItemsAll.Where(g => (g.Id == Guid.Empty || comboIds.Contains(g.Id)) && products.FirstOrDefault(k=>k.Id==g.ProductId)!=null).ToList();
            // Ids the extension reports as empty get a new Guid. Navigation properties are cleared
            // so the save works from the foreign-key values alone, not from attached related
            // objects.
            comboProducts.ForEach(g =>
            {
                g.Id = g.Id.IsNullOrEmpty() ? Guid.NewGuid() : g.Id;
                g.Product = null;
                g.Document = null;
                g.ComboParent = null;
                g.SalesOrder = null;
                g.Vat = null;
                
            });
            List<SalesOrderItem> allProductsToUpdateOrCreate = new List<SalesOrderItem>();
            // For each item in salesOrderItems, copies LastQuantity from the stored row with the
            // same Id before queuing it for update or create.
            for (int i = 0; i < salesOrderItems.Count; i++)
            {
                var currentProduct = products.Find(g => g.Id.ToString() == salesOrderItems[i].ProductId.ToString());
                salesOrderItems[i].LastQuantity = itemsInDbAll.FirstOrDefault(g => g.Id == salesOrderItems[i].Id).LastQuantity;
  
                allProductsToUpdateOrCreate.Add(salesOrderItems[i]);

            }
            // The order's timestamp becomes the newest item timestamp, or now when the list is
            // empty.
            if (salesOrder != null) salesOrder.LastUpdated=salesOrderItemsAll.Any()?salesOrderItemsAll.Max(g=>g.LastUpdated) :DateTime.Now;
            // Unit prices include VAT, so the net subtotal divides each non-combo line by 1 plus
            // its product's VAT rate. Example: price 1.20, quantity 2, VAT level 20 gives 2.40 /
            // 1.2 = 2.00.
            if(salesOrder != null) salesOrder.SubTotal=salesOrderItemsAll.Any()?salesOrderItemsAll.Where(g=>!g.IsComboItem).Select(g => g.PricePerUnit * g.Quantity/  (1+((double)products.FirstOrDefault(k=>k.Id.Equals(g.ProductId)).Vat.Level/100))).Sum():0;

            // VAT is the gross sum minus the net subtotal. Continuing the example, 2.40 - 2.00 =
            // 0.40. Combo items are excluded from both sums.
            if (salesOrder != null)
                salesOrder.VatAmount = salesOrderItemsAll.Any()
                    ? salesOrderItemsAll.Where(g => !g.IsComboItem).Select(g => g.PricePerUnit * g.Quantity).Sum() - salesOrder.SubTotal
                    : 0;
            // The food-limit check runs only for non-admin callers in staff mode. Admins and
            // normal orders skip straight to the save.
            if (salesOrder != null && !IsAdmin && staffFlag==true)
            {
                //only in staff order mode
                var sStats = _salesOrderRepository.GetStaffOrders(employeeId, documentId);
                // A missing limit or missing stats count as zero. All amounts are rounded to two
                // decimals before they are compared.
                var foodLimit = sStats != null && sStats.FoodLimit != null ? Math.Round((decimal)sStats.FoodLimit, 2) : decimal.Zero;
                var dbCalculatedTotal = sStats != null ? Math.Round((decimal)sStats.Total, 2) : decimal.Zero;
                var newCalculatedTotal = Math.Round((decimal)(salesOrder.SubTotal + salesOrder.VatAmount),2);
                // Rejects when the limit minus (already spent + this order) goes negative.
                // Example: limit 10.00, spent 7.50, order 3.00 gives -0.50, so the order is
                // rejected and the message reports 2.50 remaining. When stats exist but have no
                // limit, neither this branch nor the next applies, and the order proceeds.
                if (sStats != null && sStats.FoodLimit!=null &&  foodLimit - (dbCalculatedTotal + newCalculatedTotal) < decimal.Zero)
                {
                    // The currency symbol for the message comes from the country of the first
                    // configuration row.
                    var currency = _configRepository.Search(null)
                        .Include(e => e.Country).FirstOrDefault();
                    //incase of limit has been reached.

                    salesOrder.SubTotal = 0;
                    salesOrder.VatAmount = 0;
                    salesOrder.StaffFlag = false;
                    // Before throwing, the order is persisted with zero totals, the staff flag
                    // cleared and empty item lists; the true argument selects this mode in the
                    // repository. The thrown exception therefore does not undo that write.
                    _repository.SaveOrUpdateAll(new List<SalesOrderItem>(), new List<SalesOrderItem>(), true,
                        salesOrder, staffFlag).ToList();
                    if (salesOrder.TableId != null)
                    {//if there is a table to be updated we update the tableStatus
                        // Sets the order's table to TableStatus.Te_Lira after the rejected order
                        // has been saved.
                        _tableRepository.ChangeTableStatus(salesOrder.TableId.Value, (int)TableStatus.Te_Lira, null);

                    }

                    throw new DralazaGeneralException(String.Format(_posConfig.Localizator.Get("Keni tejkaluar limitin e mbetur! <br/> Limiti juaj i mbetur eshte -{0} {1}-", _posConfig.LanguageCode), Math.Round(foodLimit - dbCalculatedTotal, 2),currency.Country.CurrencySymbol));
                }
                else if (sStats == null)
                {
                    // With no earlier staff stats, the employee's own FoodLimit is the whole
                    // budget. Example: limit 5.00 and order 6.20 give -1.20, so the order is
                    // rejected and the message shows the full limit.
                    var emp = _employeeRepository.Details(employeeId,null);
                    //first order for this employee
                    if (Math.Round((decimal)emp.FoodLimit - newCalculatedTotal, 2) < decimal.Zero)
                    {
                        var currency = _configRepository.Search(null)
                       .Include(e => e.Country).FirstOrDefault();
                        salesOrder.SubTotal = 0;
                        salesOrder.VatAmount = 0;
                        salesOrder.StaffFlag = false;
                        _repository.SaveOrUpdateAll(new List<SalesOrderItem>(), new List<SalesOrderItem>(), true,
                            salesOrder, staffFlag).ToList();
                        if (salesOrder.TableId != null)
                        {//if there is a table to be updated we update the tableStatus
                            _tableRepository.ChangeTableStatus(salesOrder.TableId.Value, (int)TableStatus.Te_Lira, null);

                        }
                         
                        throw new DralazaGeneralException(String.Format(_posConfig.Localizator.Get("Keni tejkaluar limitin!<br/> Limiti juaj i mbetur eshte  -{0} {1}-", _posConfig.LanguageCode), emp.FoodLimit,currency.Country.CurrencySymbol));
                    }

                }
            }

            // Normal path: combo items go in the first list and the other items in the second,
            // with the false flag. The repository returns the saved rows as fetch models.
            return salesOrder != null
                ? _repository.SaveOrUpdateAll(comboProducts, allProductsToUpdateOrCreate, false, salesOrder, staffFlag).ToList()
                : new List<SalesOrderItemFetchModel>();
        }

        /// <summary>
        /// Items with an empty id are created with a new Guid; the rest go through Update's
        /// field-by-field merge. The result is Search on the document, which leaves combo items
        /// out.
        /// </summary>
        public IEnumerable<SalesOrderItem> ComboItemsCreateBulk(Guid documentId,List<SalesOrderItem> salesOrderItems)
        {
            
            for (int i = 0; i < salesOrderItems.Count; i++)
            {
                if(salesOrderItems[i].Id==Guid.Empty)
                {
                    salesOrderItems[i].Id = Guid.NewGuid();
                    _repository.Create(salesOrderItems[i]);
                }
                else
                {
                    Update(salesOrderItems[i].Id, salesOrderItems[i]);
                }
            }
            

            return Search(documentId);
        }

        /// <summary>
        /// Loads the stored item and copies over only the fields that differ. When a foreign key
        /// changes, the matching Product or Vat navigation is reloaded through its service so the
        /// entity stays consistent.
        /// </summary>
        public SalesOrderItem Update(Guid id, SalesOrderItem salesOrderItem)
        {
            var originalItem = Details(id);
            bool updated = false;
            if (originalItem.DocumentId != salesOrderItem.DocumentId)
            {
                originalItem.DocumentId = salesOrderItem.DocumentId;
                updated = true;
            }
            if (originalItem.ProductId != salesOrderItem.ProductId)
            {
                originalItem.ProductId = salesOrderItem.ProductId;
                originalItem.Product = _productService.Details(salesOrderItem.ProductId);
                updated = true;
            }
            if (originalItem.VatId != salesOrderItem.VatId)
            {
                originalItem.VatId = salesOrderItem.VatId;
                originalItem.Vat = _vatService.Details(salesOrderItem.VatId);
                updated = true;
            }
            if (originalItem.Quantity != salesOrderItem.Quantity)
            {
                originalItem.Quantity = salesOrderItem.Quantity;
                updated = true;
            }
            if (originalItem.PricePerUnit != salesOrderItem.PricePerUnit)
            {
                originalItem.PricePerUnit = salesOrderItem.PricePerUnit;
                updated = true;

            }
            // A changed description also resets LastQuantity to 0.
            if(originalItem.Description!=salesOrderItem.Description)
            {
                originalItem.Description = salesOrderItem.Description;
                originalItem.LastQuantity = 0;
                updated = true;
            }

            if (originalItem.IsPrinted != salesOrderItem.IsPrinted)
            {
                originalItem.IsPrinted = salesOrderItem.IsPrinted;
                updated = true;
            }
            if(originalItem.IndexNumber!=salesOrderItem.IndexNumber)
            {
                originalItem.IndexNumber = salesOrderItem.IndexNumber;
                updated = true;
            }
            // The timestamp moves and the repository is written only when at least one field
            // changed. Otherwise the stored item is returned untouched.
            if (updated)
            {
                originalItem.LastUpdated = DateTime.Now;
                _repository.Update(originalItem);
            }
            
            return originalItem;
        }

        /// <summary>
        /// The device check comes first: a mismatch throws with the key "device_mismatch" before
        /// anything is deleted.
        /// </summary>
        public bool Delete(Guid id, bool isAdmin, string deviceId,Guid currentEmployeeId)
        {
            var requestedFromSameDevice = _repository.RequestedFromSameDevice(id, isAdmin, deviceId);
            if(!requestedFromSameDevice)
            {
                throw new DralazaGeneralException("device_mismatch");
            }
            //If it is a combo item we delete associated comboItems
            var comboParentItems = _repository.GetOrderComboItemsRaw(id);
            // Child items listed under this id are removed one by one before the item itself, so
            // no child is left pointing at a deleted parent.
            foreach (var comboParentItem in comboParentItems)
            {
                _repository.Delete(comboParentItem.Id);
            }
            
            // The final delete also receives the current employee's id.
            return _repository.DeleteItem(id,currentEmployeeId);
        }

        /// <summary>
        /// This and the following methods pass straight through to the repository without adding
        /// any logic.
        /// </summary>
        public bool UpdateLastQuantity(Guid SalesOrderId)
        {
            return _repository.UpdateLastQuantity(SalesOrderId);
        }

        public List<SalesOrderItemFetchModel> GetOrderItemsRaw(Guid salesOrderId)
        {
            return _repository.GetOrderItemsRaw(salesOrderId);
        }

        public List<ComboParentItemsFetchModel> GetComboParentItemsRaw(Guid parentId)
        {
            return _repository.GetOrderComboItemsRaw(parentId);
        }

        public List<DoNotPrintProductIdsModel> GetDoNotPrintItems(Guid documentId)
        {
            return _repository.GetDoNotPrintItems(documentId);
        }

        public object AddPaymentHistory(PaymentHistory model)
        {
            return _repository.AddPaymentHistory(model);
        }

        public object GetOrderPaymentHistoryById(Guid documentId)
        {
            return _repository.GetOrderPaymentHistoryById(documentId);
        }
    }
}
