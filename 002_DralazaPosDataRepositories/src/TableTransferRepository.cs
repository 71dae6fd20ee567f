/*
 * Keeps one TableTransfer row per sales order to record which employee and table the order was
 * moved to. It also offers helpers that move an order's payments to a new ClId and employee and
 * that append an audit row. TransferAllActive builds a transfer for each matching order of a ClId
 * and hands the list to CreateBulkTransfers. CreateBulkTransfers chooses insert or update by
 * looking up existing rows with the same SalesOrderId. Each public method calls SaveChanges
 * itself, so each one commits separately.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using static Microsoft.EntityFrameworkCore.DbLoggerCategory;

namespace Dralaza.Pos.Data.Repositories
{
    public class TableTransferRepository : GenericRepository<TableTransfer>, ITableTransferRepository
    {
        public TableTransferRepository(PosDbContext context) : base(context)
        {
        }

        /// <summary>
        /// Works as an upsert. One query loads the existing transfers for every incoming
        /// SalesOrderId, and each incoming item is then checked against that in-memory list.
        /// Example: orders A and B come in and A already has row X, so A takes Id X and is updated
        /// while B gets a new Guid and is inserted. Date is always reset to local now. The result
        /// is an anonymous object whose save is true when at least one row was written.
        /// </summary>
        public object CreateBulkTransfers(List<TableTransfer> tableTransfers)
        {
            // AsNoTracking keeps the loaded rows detached, so the later Update of a different
            // instance with the same Id does not clash with an already tracked entity.
            var check = Context.TableTransfers.AsNoTracking().Where(e => tableTransfers.Select(gg => gg.SalesOrderId).Contains(e.SalesOrderId)).ToList();
            foreach (var tableTransfer in tableTransfers)
            {
                var eem = check.Where(g => g.SalesOrderId == tableTransfer.SalesOrderId);
                if (!eem.Any())
                {
                    tableTransfer.Id = Guid.NewGuid();
                    tableTransfer.Date = DateTime.Now;
                    Context.TableTransfers.Add(tableTransfer);
                }
                else
                {
                    tableTransfer.Id = eem.FirstOrDefault().Id;
                    tableTransfer.Date = DateTime.Now;
                    Context.TableTransfers.Update(tableTransfer);
                }
            }

            var save = Context.SaveChanges() > 0;
            return new { save };
        }

        public object TransferAllActive(Guid employeeId, Guid clId)
        {
            // Selects the client's orders whose status is not 1. ToTableId is copied from
            // FromTableId, so only the employee changes. Reason is left unset, and the final Date
            // comes from CreateBulkTransfers.
            List<TableTransfer> tableTransfers = Context.SalesOrders.Where(g => g.ClId == clId && (int)g.Status != 1).Select(g => new TableTransfer
            {
                Date = DateTime.Now,
                FromEmployeeId = (Guid)g.EmployeeId,
                FromTableId = (Guid)g.TableId,
                ToEmployeeId = employeeId,
                SalesOrderId = g.Id,
                ToTableId = (Guid)g.TableId
            }).ToList();
            return CreateBulkTransfers(tableTransfers);
        }

        /// <summary>
        /// Sets ClId and EmployeeId on every payment whose DocumentId matches. It returns false
        /// when nothing was saved, including when no payment matches, and when any exception occurs
        /// during the query or the save.
        /// </summary>
        public bool UpdatePaymentOnTrasfer(Guid DocumentId, Guid ClId, Guid EmployeeId)
        {
            bool save;
            try
            {
                var res = Context.Payments.Where(g => g.DocumentId == DocumentId);
                foreach (var item in res)
                {
                    item.ClId = ClId;
                    item.EmployeeId = EmployeeId;
                    // The payments are already tracked from the query, so Update marks every
                    // column as modified rather than only the two changed ones.
                    Context.Payments.Update(item);
                }

                save = Context.SaveChanges() > 0;
            }

            catch
            {
                save = false;
            }

            return save;
        }

        /// <summary>
        /// Copies the transfer into a new TableTransfersLog row with its own Id. Log rows therefore
        /// accumulate per transfer, while TableTransfers keeps one row per order. It saves at once
        /// and returns an anonymous object with a save flag.
        /// </summary>
        public object CreateTableTransferLog(TableTransfer tableTransfer)
        {
            var log = new TableTransfersLog();
            log.Id=Guid.NewGuid();  
            log.Date=tableTransfer.Date;
        log.FromEmployeeId=tableTransfer.FromEmployeeId;
        log.ToEmployeeId = tableTransfer.ToEmployeeId;
        log.FromTableId = tableTransfer.FromTableId;
        log.ToTableId = tableTransfer.ToTableId;
        log.SalesOrderId=tableTransfer.SalesOrderId;
        log.Reason=tableTransfer.Reason;

        Context.TableTransfersLog.Add(log);
            return new
            {
                save = Context.SaveChanges() > 0
            };
        }

    }
}
