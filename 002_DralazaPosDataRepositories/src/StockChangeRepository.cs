/*
 * Reads and writes stock change documents and their items through the EF Core context from the
 * generic repository, using raw SQL for the stock reports and LINQ for updates. A stock reset is a
 * draft document ("SR-" code) that collects counted items. When it is closed, those items are
 * copied into Stocks rows and a StockReset entry is recorded. The latest StockReset date is the
 * cutoff from which the stock queries sum quantities, and documents dated before the last closed
 * reset cannot be deleted. Ordinary stock change documents ("SCH-" code) are completed by Close,
 * which posts items only for products that decrease stock. Both kinds take their numbers from
 * Number.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace Dralaza.Pos.Data.Repositories
{
    /// <summary>
    /// Each public method that writes ends with its own SaveChanges call, so callers do not need to
    /// save afterwards.
    /// </summary>
    public class StockChangeRepository : GenericRepository<StockChange>, IStockChangeRepository, IGenericRepository<StockChange>
    {
        /// <summary>
        /// Used only by Close, to localize its error messages into the configured language.
        /// </summary>
        private readonly PosConfig _posConfig;
        public StockChangeRepository(PosDbContext context, PosConfig posConfig)
            : base(context)
        {
            _posConfig = posConfig;
        }

        /// <summary>
        /// Returns each countable product with its current stock: Stocks quantities from documents
        /// dated on or after the last reset, plus, as OtherSumStock, the quantity already entered
        /// for it in the given document. A product qualifies if its trimmed name is non-empty and
        /// it is either an active, non-deleted, stock-decreasing product of type 0, or a component
        /// of a stock-decreasing product of type 1.
        /// </summary>
        public List<ProductWithStockModel> GetProductsAndStock(Guid? documentId)
        {
            // The dates are loaded and their maximum is taken in memory; with no StockReset rows,
            // DefaultIfEmpty yields DateTime.MinValue, so every document is summed. The format
            // keeps milliseconds so the SQL comparison matches the stored timestamp closely.
            var formattedTime = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty(DateTime.MinValue).Max().ToString("yyyy-MM-dd HH:mm:ss.fff");
            // Left joins keep products with no movements, and the CASE turns their missing
            // quantity into a Stock of 0. Columns selected as null exist only so the row fits the
            // shape of ProductWithStockModel, which the details query also fills.
            var sql = $@"select DISTINCT P.""Id"", null as ""StockChangeItemId"", P.""Name"", P.""Barcode"", P.""InnerCode"", P.""Doser"", U.""Name"" as ""Unit"", SUM(CASE WHEN D IS NULL THEN 0 ELSE D.""Quantity"" END) as ""Stock"", null as ""LastStock"", '{formattedTime}' as ""LastStockReset"",  stock.""OtherSumStock"", P.""Price"" as ""SellPrice"" ,  P.""PurchasePrice"", null as ""Difference"", null as ""SellPriceDifference"", null as ""PurchasePriceDifference"", null as ""ResetType"", null as ""EmployeeId"" from ""Products"" as P left join ""ProductUnits"" as U on U.""Id""=P.""UnitId"" left join ( select ss.""ProductId"",ss.""Quantity"",dd.""Date"" from ""Documents"" as dd inner join ""Stocks"" as ss on dd.""Id"" = ss.""DocumentId""  where dd.""Date"">='{formattedTime}') as D on D.""ProductId"" = P.""Id"" left join ( select ""ProductId"", sum(""Quantity"") as ""OtherSumStock"" from ""StockChangeItems"" where ""DocumentId"" = '{documentId}' group by ""ProductId"") as stock on P.""Id""= stock.""ProductId"" where  CASE WHEN D IS NULL THEN TRUE ELSE D.""Date"">='{formattedTime}' END AND LENGTH(TRIM(P.""Name"")) > 0 AND ((P.""Active"" = true and P.""Deleted"" = false AND P.""StockDecrease""=true AND P.""ProductType""= 0)  OR P.""Id"" in (select pi.""ProductId"" from ""Products"" as pp inner join ""ProductItems"" as pi on pi.""ParentProductId"" = pp.""Id"" where pp.""ProductType"" = 1 and pp.""StockDecrease"" = TRUE) )group by P.""Id"", P.""Name"", U.""Name"",P.""Price"",P.""PurchasePrice"",stock.""OtherSumStock"" ORDER BY p.""Name"" ";
            // AsNoTracking fits here because the rows are report models, not entities that will be
            // saved.
            return Context.ProductWithStockModel.FromSqlRaw(sql).AsNoTracking().ToList();
        }

        /// <summary>
        /// Lists the items of one stock change document, each with its counted and previous
        /// quantity and the value of the difference. With an employeeId, only that employee's rows
        /// come back. Without one, rows are merged into one per product.
        /// </summary>
        public List<ProductWithStockModel> GetProductsAndStockDetailsList(Guid stockChangeId, Guid? employeeId, bool onlyReset = false)
        {
            var formattedTime = Context.StockReset.Select(g => g.Date).ToList().DefaultIfEmpty(DateTime.MinValue).Max().ToString("yyyy-MM-dd HH:mm:ss.fff");
            var dateFilter = "";
            // onlyReset keeps only items that carry an employee, which the query labels by
            // ResetType.
            if (onlyReset)
            {
                dateFilter = $@" AND SI.""EmployeeId"" is not null ";
            }
            // Difference is |LastQuantity| - |Quantity|. For example, LastQuantity 10 and Quantity
            // 7 give 3. With Price 2, SellPriceDifference is 6 when Doser is null or 0, and 6/4 =
            // 1.5 when Doser is 4. OtherSumStock is a window sum of Quantity over all of the
            // document's rows for the same product.
            var sql = $@"select * from (select  SI.""Id"" as ""StockChangeItemId"", P.""Name"", P.""Barcode"", P.""InnerCode"", P.""Doser"", SI.""Quantity"" as ""Stock"", SI.""LastQuantity"" as ""LastStock"", PU.""Name"" as ""Unit"", P.""Id"", null as ""LastStockReset"", P.""Price"" as ""SellPrice"" ,  P.""PurchasePrice"",(ABS(SI.""LastQuantity"") - ABS(SI.""Quantity"")) as ""Difference"", sum(SI.""Quantity"") over (PARTITION BY P.""Id"") as ""OtherSumStock"",CASE WHEN (P.""Doser"" is null OR P.""Doser""=0) THEN (P.""Price"" * (ABS(SI.""LastQuantity"") - ABS(SI.""Quantity""))) ELSE (P.""Price"" * (ABS(SI.""LastQuantity"") - ABS(SI.""Quantity""))/P.""Doser"") END as ""SellPriceDifference"", (P.""PurchasePrice"" * (ABS(SI.""LastQuantity"") - ABS(SI.""Quantity""))) as ""PurchasePriceDifference"", CASE WHEN SI.""EmployeeId"" is null THEN 'Bartur' ELSE 'Numeruar' END as ""ResetType"",SI.""EmployeeId"" from ""StockChangeItems"" as SI inner join ""Documents"" as D on D.""Id"" = SI.""DocumentId"" inner join ""Products"" as P on P.""Id"" = SI.""ProductId"" left join ""ProductUnits"" as PU on PU.""Id"" = P.""UnitId"" where D.""Discriminator"" = 'StockChange' and SI.""DocumentId"" = '{stockChangeId}' {(onlyReset ? dateFilter : " ")}order by SI.""EmployeeId"", P.""Name""  ) as countedItems {(employeeId == null ? " " : $" where \"EmployeeId\"='{employeeId}' ")}order by ""EmployeeId"", ""Name"" ";
            List<ProductWithStockModel> result = Context.ProductWithStockModel.FromSqlRaw(sql).AsNoTracking().ToList();
            // Only the unfiltered list is merged, so per-employee views keep their separate rows.
            if(employeeId == null)
            {
                // Stock is the sum over all rows of the product, while LastStock and the
                // descriptive fields come from the first row. For example, rows with LastStock 10
                // and counts 3 and 4 give Stock 7 and Difference 3; with price 2 and Doser 4,
                // SellPriceDifference is |2*3|/4 = 1.5. Unlike the SQL, both price differences
                // here are absolute values, a null PurchasePrice counts as 0, and a Doser that is
                // null or not positive divides by 1.
                result = result.GroupBy(g => g.Id).Select(item => new ProductWithStockModel
                {
                    Id = item.FirstOrDefault().Id,
                    Difference = (double)(Math.Abs((decimal)item.FirstOrDefault().LastStock) - Math.Abs((decimal)item.Sum(g => g.Stock))),
                    Doser = item.FirstOrDefault().Doser,
                    EmployeeId = item.FirstOrDefault().EmployeeId,
                    LastStock = item.FirstOrDefault().LastStock,
                    LastStockReset = item.FirstOrDefault().LastStockReset,
                    Name = item.FirstOrDefault().Name,
                    OtherSumStock = 0,
                    PurchasePrice = item.FirstOrDefault().PurchasePrice,
                    PurchasePriceDifference = (double)Math.Abs((decimal)(item.FirstOrDefault().PurchasePrice != null ?  item.FirstOrDefault().PurchasePrice : 0) * (Math.Abs((decimal)item.FirstOrDefault().LastStock) - Math.Abs((decimal)item.Sum(g => g.Stock)))),
                    ResetType = item.FirstOrDefault().ResetType,
                    SellPrice = item.FirstOrDefault().SellPrice,
                    SellPriceDifference = (double)Math.Abs(((decimal)item.FirstOrDefault().SellPrice * (Math.Abs((decimal)item.FirstOrDefault().LastStock) - Math.Abs((decimal)item.Sum(g => g.Stock)))) / (decimal)((item.FirstOrDefault().Doser != null && item.FirstOrDefault().Doser > 0) ? item.FirstOrDefault().Doser : 1)),
                    Unit = item.FirstOrDefault().Unit,
                    Stock = item.Sum(g => g.Stock),
                }).ToList();
            }
            return result;
        }

        /// <summary>
        /// Sums the quantity already entered for a product in a document, leaving out the item
        /// identified by stockChangeItemId so an edited item is not counted twice. DefaultIfEmpty
        /// makes the result 0 when no other items exist.
        /// </summary>
        public object CheckSumQuantity(Guid DocumentId, Guid ProductId, Guid? stockChangeItemId)
        {
            return Context.StockChangeItems.Where(k =>k.DocumentId == DocumentId && k.ProductId == ProductId && k.Id != stockChangeItemId).Select(k => k.Quantity).ToList().DefaultIfEmpty(0).Sum();
        }

        /// <summary>
        /// Returns the Id of an existing draft reset instead of creating a second one. Otherwise it
        /// creates a new draft reset, and the only value taken from the argument is EmployeeId.
        /// </summary>
        public object CreateStockReset(StockChange stockReset)
        {
            var stockResetInProcess = Context.StockChanges.Where(s => s.IsStockReset && s.Status == DocumentStatus.Draft).FirstOrDefault();
            if(stockResetInProcess != null)
            {
                return new OkResult<Guid>(stockResetInProcess.Id);
            }
            else
            {
                var stockChangeModel = new StockChange();
                stockChangeModel.Id = Guid.NewGuid();
                // This number is provisional, because stockResetClose assigns a new number and
                // code when the reset is closed.
                var newNumber = Number();
                stockChangeModel.Code = $"SR-{newNumber}";
                stockChangeModel.Number = newNumber;
                stockChangeModel.Status = DocumentStatus.Draft;
                stockChangeModel.Date = DateTime.Now;
                stockChangeModel.IsStockReset = true;
                stockChangeModel.EmployeeId = stockReset.EmployeeId;
                Context.StockChanges.Add(stockChangeModel);
                // A save that writes no rows is reported as ErrorResult rather than as an
                // exception.
                if(Context.SaveChanges() > 0)
                {
                    return new OkResult<Guid>(stockChangeModel.Id);
                }
                return new ErrorResult();
            }
        }

        /// <summary>
        /// Counts open (draft) resets; 0 means a new reset can be started.
        /// </summary>
        public int CheckOpenStockReset()
        {
            return Context.StockChanges.Where(e => e.IsStockReset && e.Status == DocumentStatus.Draft).Count();
        }

        /// <summary>
        /// Appends the posted counts to a draft reset as new items with fresh Ids. Existing items
        /// are neither matched nor replaced, so posting twice adds rows twice. Any status other
        /// than Draft raises a conflict.
        /// </summary>
        public bool saveStockResetBulk(StockResetDataModel stockReset)
        {
            StockChange? stockChange = Context.StockChanges.Where(e => e.Id == stockReset.DocumentId).FirstOrDefault();
            if (stockChange.Status == DocumentStatus.Draft)
            {
                var resetItems = stockReset.Items.Select(g => new StockChangeItem
                {
                    DocumentId = stockReset.DocumentId,
                    Id = Guid.NewGuid(),
                    ProductId = g.ProductId,
                    Quantity = g.Quantity,
                    LastQuantity = g.LastQuantity,
                }).ToList();
                // Any exception thrown while attaching is ignored. AddRange then puts the entities
                // in the Added state, so SaveChanges inserts them.
                try
                {
                    Context.StockChangeItems.AttachRange(resetItems);
                }
                catch
                {

                }
                Context.StockChangeItems.AddRange(resetItems);
                return Context.SaveChanges() > 0 ? true : false;
            }
            else
            {
                throw new DralazaPosConflictException("DOCUMENTISCLOSED");
            }
        }

        /// <summary>
        /// Closes a reset. It renumbers the document, marks it Closed, turns every existing item
        /// into a Stocks row, and adds items from the request only for products not already
        /// counted. For example, with existing items for A and B and a request for B and C, Stocks
        /// rows are written for A and B from the existing items and for C from the request, and the
        /// request's B is dropped.
        /// </summary>
        public bool stockResetClose(StockResetDataModel stockReset)
        {
            StockChange? stockChange = Context.StockChanges.Where(e => e.Id == stockReset.DocumentId).FirstOrDefault();
            // Only Closed is rejected here, so Draft and Completed documents both proceed.
            if (stockChange.Status == DocumentStatus.Closed)
            {
                throw new DralazaPosConflictException("DOCUMENTISCLOSED");
            }
            var newNumber = Number();
            stockChange.Code = $"SR-{newNumber}";
            stockChange.Number = newNumber;
            stockChange.Status = DocumentStatus.Closed;
            Context.StockChanges.Update(stockChange);
            var existingItems = Context.StockChangeItems.Where(e => e.DocumentId == stockReset.DocumentId).ToList();
            var stocks = existingItems.Select(g => new Stock { DocumentId = stockChange.Id, Id = Guid.NewGuid(), ProductId = g.ProductId, Quantity = g.Quantity }).ToList();
            Context.Stocks.AddRange(stocks);

            List<Guid> existingProductIds = existingItems.Select(e => e.ProductId).ToList();
           
            var resetItems = stockReset.Items.Select(g => new StockChangeItem
            {
                DocumentId = stockChange.Id,
                Id = Guid.NewGuid(),
                ProductId = g.ProductId,
                Quantity = g.Quantity,
                LastQuantity = g.LastQuantity,
            }).Where(e => !existingProductIds.Contains(e.ProductId)).ToList();
            // The same product filter as resetItems keeps the new Stocks rows matched to the new
            // items.
            var newStocks = stockReset.Items.Select(g => new Stock { DocumentId = stockChange.Id, Id = Guid.NewGuid(), ProductId = g.ProductId, Quantity = g.Quantity }).Where(e => !existingProductIds.Contains(e.ProductId)).ToList();
            // The StockReset row shares the document's Id and date. That date becomes the new
            // cutoff for the stock queries and for DeleteStockChange.
            Context.StockReset.Add(new StockReset {Id=stockChange.Id, Date = (DateTime)stockChange.Date, Closed = true});
            Context.StockChangeItems.AddRange(resetItems);
            Context.Stocks.AddRange(newStocks);

            return Context.SaveChanges() > 0 ? true : false;
        }

        /// <summary>
        /// Takes the highest Number across all stock changes, resets included, and adds one; an
        /// empty table gives 0 + 1 = 1. All numbers are loaded into memory before the maximum is
        /// taken.
        /// </summary>
        private int Number()
        {
            return (Context.StockChanges.Select(e => e.Number).ToList().DefaultIfEmpty().Max()) + 1;
        }

        /// <summary>
        /// Completes an ordinary stock change document by posting its items to Stocks and returns
        /// the updated entity.
        /// </summary>
        public StockChange Close(Guid id)
        {
            var stock = Context.StockChanges.Where(e => e.Id == id).FirstOrDefault();

            // Any status other than Draft means the document was already completed or closed.
            if (stock.Status != DocumentStatus.Draft)
                throw new DralazaGeneralException(_posConfig.Localizator.Get("This stock change document can not be updated anymore.", _posConfig.LanguageCode));

            stock.Number = Number();
            stock.Code = $"SCH-{stock.Number}";

            var requests = Context.StockChangeItems.Where(e => e.DocumentId == id).ToList();
            // Throwing here stops before SaveChanges, so the number just assigned is never stored.
            if (!requests.Any())
            {
                throw new DralazaGeneralException(_posConfig.Localizator.Get("Nuk ka asnje produkt ne liste", _posConfig.LanguageCode));
            }
            foreach (var item in requests)
            {
                // Each item loads its product, including its Vat, in a separate query. Items for
                // products without StockDecrease stay on the document but add nothing to Stocks.
                var product = Context.Products.Where(p => p.Id == item.ProductId).Include(p => p.Vat).FirstOrDefault();
                if (product.StockDecrease)
                {
                    Context.Stocks.Add(new Stock()
                    {
                        Id = Guid.NewGuid(),
                        ProductId = item.ProductId,
                        DocumentId = item.DocumentId,
                        Quantity = item.Quantity
                    });
                }
            }

            // Completed, not Closed, is the final status for ordinary stock changes; Closed is
            // used for resets.
            stock.Status = DocumentStatus.Completed;
            Context.StockChanges.Update(stock);
            Context.SaveChanges();
            return stock;
        }

        /// <summary>
        /// Deletes a stock change unless it is dated before the last closed reset, because
        /// movements before that date no longer enter the stock sums. Only closed StockReset rows
        /// count here. With none, the cutoff is DateTime.MinValue, so any document can be deleted.
        /// </summary>
        public bool DeleteStockChange(Guid DocumentId)
        {
            var StockResetLastCloseDate = Context.StockReset.Where(g => g.Closed).Select(g => g.Date).ToList().DefaultIfEmpty(DateTime.MinValue).Max();

            StockChange? stockChange = Context.StockChanges.Where(g => g.Id.Equals(DocumentId)).FirstOrDefault();
            // The comparison is strict, so a document dated exactly at the reset time can still be
            // deleted.
            if (stockChange.Date < StockResetLastCloseDate)
            {
                throw new DralazaGeneralException("CANNOTCHANGEDOCUMENTLESSLASTSTOCKRESET");
            }
            Context.StockChanges.Remove(stockChange);
            return Context.SaveChanges() > 0 ? true : false;
        }
    }
}
