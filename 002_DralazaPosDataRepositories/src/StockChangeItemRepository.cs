/*
 * Saves a batch of stock reset items for one document and returns their ids. New items are
 * inserted, and items already recorded for the same product and employee are overwritten. The
 * document is taken from the first item, which is used both to refuse closed documents and to look
 * up existing items. All changes are then written with one SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Dralaza.Pos.Data.Repositories
{
    public class StockChangeItemRepository : GenericRepository<StockChangeItem>, IStockChangeItemRepository
    {
        private readonly PosConfig _posConfig;

        public StockChangeItemRepository(PosDbContext context, PosConfig posConfig) : base(context)
        {
            _posConfig = posConfig;
        }

        public object CreateStockResetItem(List<StockChangeItem> stockResetItems)
        {

            List<StockChangeItem> exStockResetItems;
            List<Guid> listids = new List<Guid>();
            // An empty batch returns an empty error and an empty id list without querying the
            // database.
            if (!stockResetItems.Any())
            {
                return new { error = "", ids = listids };
            }
            var doc_status = Context.Documents.Where(g => g.Id == stockResetItems.FirstOrDefault().DocumentId).Select(g => g.Status).FirstOrDefault();
            // A closed document rejects the whole batch before anything is added.
            if (doc_status == DocumentStatus.Closed)
            {
                throw new DralazaPosConflictException("DOCUMENTISCLOSED");
            };
            string error = "";

            exStockResetItems = Context.StockChangeItems.Include(g => g.Product).Where(s => stockResetItems.Select(g => g.ProductId).Contains(s.ProductId) && s.DocumentId == stockResetItems.FirstOrDefault().DocumentId).ToList();
            var exEmployees = Context.Employees.Where(e => exStockResetItems.Select(g => g.EmployeeId).Contains(e.Id)).ToList();

            var exProducts = Context.Products.Where(e => stockResetItems.Select(g => g.ProductId).Contains(e.Id)).ToList();

            stockResetItems.ForEach(stockResetItem =>
            {
                // An item counts as existing only when product, employee and document all match. A
                // match lends its Id so the incoming item replaces it; otherwise a new Guid is
                // assigned.
                StockChangeItem exStockResetItem = exStockResetItems.Where(s => s.ProductId == stockResetItem.ProductId && s.EmployeeId == stockResetItem.EmployeeId && s.DocumentId == stockResetItem.DocumentId).FirstOrDefault();
                if (exStockResetItem == null)
                {
                    stockResetItem.Id = Guid.NewGuid();
                    Context.StockChangeItems.Add(stockResetItem);
                    listids.Add(stockResetItem.Id);
                }
                else
                {
                    stockResetItem.Id = exStockResetItem.Id;
                    Context.StockChangeItems.Update(stockResetItem);
                    listids.Add(stockResetItem.Id);
                }
            });
            Context.SaveChanges();
            // The ids are listed in input order.
            return new { error, ids = listids };
        }
    }
}
