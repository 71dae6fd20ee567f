/*
 * Reads and writes product data for the point of sale, mixing LINQ queries on PosDbContext with
 * raw SQL whose flat rows are regrouped in memory. GetComboItemsRaw fetches combo rows that
 * GetComboItems nests by combo item, and GetProductsBarcodeRaw fetches barcode rows that
 * GetProductsBarcode nests by product. Voucher and happy-hour links are added or removed with an
 * immediate SaveChanges on the shared context, so each such call also commits anything else that
 * context is tracking. Read queries use AsNoTracking, so returned entities are not watched for
 * changes.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Data.Repositories
{
    public class ProductRepository : ActivatableGenericRepository<Product>, IProductRepository
    {
        public ProductRepository(PosDbContext context) : base(context)
        {
        }
        /// <summary>
        /// Returns one flat row for each pairing of a combo item of parentProductId with each
        /// active, non-deleted product in the same category as the item's own product, ordered by
        /// the item's Order. For example, an item whose product sits in a category with three
        /// active products yields three rows, all carrying the same ProductItemId.
        /// </summary>
        public List<ComboFetchFlatModel> GetComboItemsRaw(Guid parentProductId)
        {
            // The filters on PC in the WHERE clause drop rows where the category join found
            // nothing, so an item whose product has no category, or whose category has no active
            // products, returns no row. The VAT level is that of the item's product P, not of the
            // alternatives PC.
            string sql = "select P.\"Name\" as \"ItemProductName\", P.\"VatId\" as \"ItemProductVatId\", PC.\"Name\", PC.\"Id\", PC.\"IsCombo\", PC.\"IsMultiCombo\", PC.\"Price\", PC.\"VatId\", PC.\"CategoryId\", " +
                "PI.\"Id\" AS \"ProductItemId\", PI.\"IsDynamicCombo\", PI.\"ProductId\", PI.\"Quantity\", PI.\"ComboPrice\", PI.\"ParentProductId\", PI.\"PreselectedProductId\", PI.\"PreselectedQuantity\", PI.\"Order\" as \"ProductItemOrder\", PI.\"LockQuantity\", " +
                "V.\"Level\" as \"Vat\", C.\"Name\" AS \"CategoryName\", C.\"MenuOrder\" AS \"CategoryOrder\" " +
                "from \"ProductItems\" PI left join \"Products\" P on P.\"Id\" = PI.\"ProductId\" left join \"ProductCategories\" C on C.\"Id\" = P.\"CategoryId\" left join \"Products\" PC on PC.\"CategoryId\" = C.\"Id\" left join \"Vats\" V on P.\"VatId\" = V.\"Id\"" +
                " where PI.\"ParentProductId\"={0} and PC.\"Active\"=true and PC.\"Deleted\"=false order by PI.\"Order\" asc";
            // FromSqlRaw sends parentProductId as a parameter for the {0} placeholder.
            return Context.ComboFetchFlatModel.FromSqlRaw(sql, parentProductId).AsNoTracking().ToList();
        }
        /// <summary>
        /// Builds a query of menu-listed products that are active, not deleted and either Fluid or
        /// Normal non-combo, with related entities loaded and sorted by name. The result is an
        /// unexecuted query, so the database is only hit when the caller enumerates it.
        /// </summary>
        public IEnumerable<Product> GetMenuProducts()
        {
            // The distinct product ids are loaded into memory first, and the Contains below then
            // becomes a list of values inside the product query.
            List<Guid> ProductIds = Context.MenuItems.Select(gg => gg.ProductId).Distinct().ToList();
            return Context.Products
                .Where(k => !k.Deleted && k.Active && ProductIds.Contains(k.Id) && (
                        k.ProductType == ProductType.Fluid ||
                        (k.ProductType == ProductType.Normal && !k.IsCombo)
                       )
                )
                .AsNoTracking()
                .Include(e => e.Category)
                .AsNoTracking()
                .Include(e => e.Vat)
                .AsNoTracking()
                .Include(e => e.ProductHappyHour)
                .AsNoTracking()
                .Include(e => e.Maker)
                .AsNoTracking()
                .Include(e => e.ProductsVouchers)
                .ThenInclude(e => e.Voucher)
                .AsNoTracking()
                .Include(e => e.Unit).ThenInclude(e => e.ParentUnit)
                .AsNoTracking()
                .OrderBy(e => e.Name);
        }
        public Dralaza.Pos.Entities.ProductStock SearchProductBarcode(Guid productId)
        {
            // Takes the latest stock reset date, or DateTime.MinValue when no reset exists so that
            // every document counts. All reset dates are loaded before Max is taken in memory.
            DateTime dt = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty(DateTime.MinValue).Max();
            // Stock rows without a document always count, while rows tied to a document count only
            // if the document is dated at or after the last reset. The date is written into the
            // SQL text with millisecond precision.
            string datefilter = $" AND CASE WHEN D IS NULL THEN TRUE ELSE D.\"Date\">='{dt.ToString("yyyy-MM-dd HH:mm:ss.fff")}' END ";
            string sql = "select SUM(S.\"Quantity\") as \"Quantity\" from \"Stocks\" as S left join \"Documents\" D on D.\"Id\" = S.\"DocumentId\" where S.\"ProductId\"={0} " + datefilter;
            // SUM over no matching rows still returns one row, with a NULL quantity.
            return Context.ProductStock.FromSqlRaw(sql, productId).AsNoTracking().FirstOrDefault();
        }
        public List<ComboFetchModel> GetComboItems(Guid parentProductId)
        {
            List<ComboFetchFlatModel> data = GetComboItemsRaw(parentProductId);
            // Groups the flat rows by every ProductItem column, giving one ComboFetchModel per
            // combo item with its category alternatives as Products sorted by name. The .Value
            // reads on the PC columns rely on the SQL filter having already dropped rows where PC
            // is missing.
            return data.GroupBy(so => new { so.ProductItemId, so.IsDynamicCombo, so.ProductId, so.Quantity, so.ComboPrice, so.ParentProductId, so.ItemProductName, so.ItemProductVatId, so.CategoryName, so.CategoryOrder, so.PreselectedQuantity, so.PreselectedProductId, so.ProductItemOrder, so.LockQuantity }).Select(gso => new ComboFetchModel
            {
                ProductItemId = gso.Key.ProductItemId,
                IsDynamicCombo = gso.Key.IsDynamicCombo,
                ProductId = gso.Key.ProductId,
                Quantity = gso.Key.Quantity,
                ComboPrice = gso.Key.ComboPrice,
                ParentProductId = gso.Key.ParentProductId,
                ItemProductName = gso.Key.ItemProductName,
                ItemProductVatId = gso.Key.ItemProductVatId,
                CategoryName = gso.Key.CategoryName,
                CategoryOrder = gso.Key.CategoryOrder,
                PreselectedQuantity = gso.Key.PreselectedQuantity,
                PreselectedProductId = gso.Key.PreselectedProductId,
                ProductItemOrder = gso.Key.ProductItemOrder,
                LockQuantity = gso.Key.LockQuantity,
                Products = gso
                .Select(t => new ComboItemsFetchModel
                {
                    Id = t.Id.Value,
                    Name = t.Name,
                    IsCombo = t.IsCombo.Value,
                    IsMultiCombo = t.IsMultiCombo.Value,
                    Price = t.Price.Value,
                    VatId = t.VatId.Value,
                    CategoryId = t.CategoryId.Value
                }).OrderBy(e => e.Name).ToList()
            }).ToList();
        }
        /// <summary>
        /// Deletes the voucher links with the given ids and commits. Any exception while queuing
        /// the removal is swallowed and SaveChanges still runs. The result is true only when at
        /// least one row was written, so an empty or unknown id list gives false unless other
        /// tracked changes are pending.
        /// </summary>
        public bool RemoveVouchers(List<Guid> ids)
        {
            try
            {
                var toRemove = Context.ProductsVouchers.Where(g => ids.Contains(g.Id));
                Context.ProductsVouchers.RemoveRange(toRemove);
            }
            catch { }
            return Context.SaveChanges() > 0;
        }
        /// <summary>
        /// Marks the product as having vouchers and adds the link. One SaveChanges writes both and
        /// returns true when anything was written.
        /// </summary>
        public bool SaveVouchers(ProductsVouchers productVouchers, Product product)
        {
            product.HasVouchers = true;
            Context.Products.Update(product);
            Context.ProductsVouchers.Add(productVouchers);
            return Context.SaveChanges() > 0;
        }
        /// <summary>
        /// Follows the same flow as SaveVouchers: it sets the product's HasVouchers flag and adds
        /// the happy-hour record in one SaveChanges.
        /// </summary>
        public bool SaveHappyHour(ProductHappyHour productHappyHour, Product product)
        {
            product.HasVouchers = true;
            Context.Products.Update(product);
            Context.ProductHappyHour.Add(productHappyHour);
            return Context.SaveChanges() > 0;
        }
        /// <summary>
        /// Mirrors RemoveVouchers for happy-hour records, with the same swallowed exception and the
        /// same commit-anyway behaviour.
        /// </summary>
        public bool RemoveHappyHour(List<Guid> ids)
        {
            try
            {
                var toRemove = Context.ProductHappyHour.Where(g => ids.Contains(g.Id));
                Context.ProductHappyHour.RemoveRange(toRemove);
            }
            catch { }
            return Context.SaveChanges() > 0;
        }
        /// <summary>
        /// Returns one row for each product and voucher link, and products without links appear
        /// once with null voucher columns. The inner join on Vats leaves out products whose VatId
        /// has no matching VAT row.
        /// </summary>
        public List<ProductsBarcodeFlatModel> GetProductsBarcodeRaw()
        {
            string sql = "select P.\"Id\", P.\"IsDynamicCombo\", P.\"IsMultiCombo\", P.\"Price\", P.\"VatId\", P.\"Name\", P.\"IsCombo\", P.\"Barcode\", P.\"PluCode\", P.\"InnerCode\", P.\"HasVouchers\", P.\"DynamicQuantityFlag\", P.\"DynamicQuantity\", " +
                "V.\"Level\" as \"VatLevel\", PV.\"VoucherId\", PV.\"Default\", PV.\"Repeats\", PV.\"FromDate\", PV.\"ToDate\", VC.\"Value\" " +
                "from \"Products\" as P inner join \"Vats\" V on V.\"Id\" = P.\"VatId\" left join \"ProductsVouchers\" PV on PV.\"ProductId\" = P.\"Id\" left join \"Vouchers\" VC on VC.\"Id\" = PV.\"VoucherId\" " +
                "where P.\"Deleted\" = false and P.\"Active\" = true order by P.\"Name\" ";
            return Context.ProductsBarcodeFlatModel.FromSqlRaw(sql).AsNoTracking().ToList();
        }

        /// <summary>
        /// Lists the Id and Name of every product, deleted and inactive ones included, ordered by
        /// name. The raw rows are read through the ClockedinEmployee set, and only Id and Name are
        /// copied into ProductSyncItem.
        /// </summary>
        public List<ProductSyncItem> GetAllArticles()
        {
            string sql = "select \"Id\", \"Name\" from \"Products\" order by \"Name\" ";
            return Context.ClockedinEmployee.FromSqlRaw(sql).AsNoTracking().Select(g => new ProductSyncItem()
            {
                Id = g.Id,
                Name = g.Name
            }).ToList();
        }
        /// <summary>
        /// Turns the flat barcode rows into one ProductsBarcode per product. Grouping is on all
        /// product columns, and since these are the same for a given id, each product id yields one
        /// entry.
        /// </summary>
        public List<ProductsBarcode> GetProductsBarcode()
        {
            List<ProductsBarcodeFlatModel> data = GetProductsBarcodeRaw();
            // Voucher rows are folded back under their product; a product without vouchers gets
            // an empty list.
            return
                data
                .GroupBy(so => new { so.Id, so.IsDynamicCombo, so.IsMultiCombo, so.Price, so.VatId, so.Name, so.IsCombo, so.Barcode, so.InnerCode, so.HasVouchers, so.VatLevel, so.DynamicQuantityFlag, so.DynamicQuantity, so.PluCode })
                .Select(gso => new ProductsBarcode
                {
                    Id = gso.Key.Id,
                    IsDynamicCombo = gso.Key.IsDynamicCombo,
                    IsMultiCombo = gso.Key.IsMultiCombo,
                    Price = gso.Key.Price,
                    VatId = gso.Key.VatId,
                    Name = gso.Key.Name,
                    IsCombo = gso.Key.IsCombo,
                    Barcode = gso.Key.Barcode,
                    InnerCode = gso.Key.InnerCode,
                    HasVouchers = gso.Key.HasVouchers,
                    VatLevel = gso.Key.VatLevel,
                    DynamicQuantityFlag = gso.Key.DynamicQuantityFlag,
                    DynamicQuantity = gso.Key.DynamicQuantity,
                    PluCode = gso.Key.PluCode,
                    ProductsVouchers = gso.Where(t => t.VoucherId != null).Select(t => new ProductsVouchersModel()
                    {
                        VoucherId = t.VoucherId,
                        Default = t.Default,
                        FromDate = t.FromDate,
                        ToDate = t.ToDate,
                        Value = t.Value,
                        Repeats = t.Repeats
                    }).ToList()
                }).ToList();
        }
        /// <summary>
        /// The UPDATE has no WHERE clause, so every row in Tables gets this product id and the
        /// fixed icon. It returns true when at least one row changed and false when Tables is
        /// empty.
        /// </summary>
        public bool UpdateTablesWithProduct(Guid productId)
        {
            string sql = "update \"Tables\" set \"ProductId\" = {0}, \"Icon\"='noun_lockers_2221036.svg'";
            return Context.Database.ExecuteSqlRaw(sql, productId) > 0;
        }
        /// <summary>
        /// Builds export rows of name, price, category name, barcode and PLU code for active,
        /// non-deleted products. The inner join omits products without a matching category.
        /// </summary>
        public List<ProductExportModel> GetProductsListExport()
        {
            string sql = "select P.\"Name\", P.\"Price\", C.\"Name\" as \"Category\", P.\"Barcode\", P.\"PluCode\" from \"Products\" as P inner join \"ProductCategories\" C on C.\"Id\" = P.\"CategoryId\" " +
                "where P.\"Deleted\" = false and P.\"Active\" = true order by P.\"Name\" ";
            return Context.ProductExportModel.FromSqlRaw(sql).AsNoTracking().ToList();          
        }
    }
}
