/*
 * Manages pending transfers of a sales order from one table and employee to another, stored
 * through a transfer repository. Create reuses the Id of any existing record for the same sales
 * order, so a repeated request replaces the pending transfer instead of adding a second one.
 * ApproveTransfer moves the order to the target table and employee and updates the order and its
 * display-screen entry; for non-open orders it also moves the payments. It then removes empty
 * orders left at the source, logs the transfer and deletes the pending record. Search, the bulk
 * approval and DeleteByEmployeeId all select transfers by their receiving employee.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Services
{
    public class TableTransferService : ITableTransferService
    {
        private readonly ITableTransferRepository _repository;
        private readonly ISalesOrderService _salesOrderService;
        private readonly ITableService _tableService;
        private readonly IDisplayRepository _displayRepository;
        private readonly PosConfig _posConfig;
        public TableTransferService(ITableTransferRepository repository, ISalesOrderService salesOrderService, ITableService tableService, IDisplayRepository displayRepository, PosConfig posConfig)
        {
            _repository = repository;
            _salesOrderService = salesOrderService;
            _tableService = tableService;
            _posConfig = posConfig;
            _displayRepository = displayRepository;
        }

        public IEnumerable<TableTransfer> Search(Guid employeeId)
        {
            // Starts from the unfiltered set (null filter) and keeps only transfers addressed to
            // this employee. It eagerly loads both employees, both tables and the sales order with
            // EF Core Include.
            return _repository.Search(null).Where(e => e.ToEmployeeId == employeeId).Include(e => e.FromEmployee).Include(e => e.ToEmployee).Include(e => e.SalesOrder).Include(e => e.FromTable).Include(e => e.ToTable);
        }
        public TableTransfer Create(TableTransfer tableTransfer)
        {
            // Only the SalesOrderId decides whether this is a new transfer. Date is always reset
            // to the local current time, whichever branch runs.
            var result = _repository.Search(null).Where(e => e.SalesOrderId == tableTransfer.SalesOrderId).ToList();
            if (!result.Any())
            {
                tableTransfer.Id = Guid.NewGuid();
                tableTransfer.Date = DateTime.Now;
                return _repository.Create(tableTransfer);
            }
            else
            {
                // The incoming object takes over the existing record's Id and is written as an
                // update, so it replaces every field of the earlier transfer for this order.
                tableTransfer.Id = result.FirstOrDefault().Id;
                tableTransfer.Date = DateTime.Now;
                return _repository.Update(tableTransfer);
            }
        }
        public object CreateBulk(List<TableTransfer> tableTransfers)
        {
            return _repository.CreateBulkTransfers(tableTransfers);
        }
        public object TransferAllActive(Guid employeeId,Guid clId)
        {

            return _repository.TransferAllActive(employeeId,clId);
        }
        public TableTransfer ApproveTransfer(Guid id, int filter,Guid ClId,string deviceId)
        {
            // Both lookups are dereferenced directly, so id must name an existing transfer whose
            // sales order exists.
            var tableTransfer = _repository.Details(id);
            var salesOrder = _salesOrderService.Details(tableTransfer.SalesOrderId);
            // The order is reassigned and stamped with the caller's ClId and device before the
            // status check. These changes are saved only in the two branches below that accept the
            // transfer.
            salesOrder.EmployeeId = tableTransfer.ToEmployeeId;
            salesOrder.TableId = tableTransfer.ToTableId;
            salesOrder.ClId = ClId;
            salesOrder.DeviceId = deviceId;
            // Open or New orders are saved with true as the third argument. The display entry then
            // moves to the target table and employee, and zero-item orders left at the source
            // table for the source employee are removed with mode 0.
            if (salesOrder.Status == DocumentStatus.Open || salesOrder.Status == DocumentStatus.New)
            {
                _salesOrderService.Update(tableTransfer.SalesOrderId, salesOrder, true);
                _displayRepository.TransferOrDeliveryTypeDisplayScreenOrder(salesOrder.Id, tableTransfer.ToTableId, tableTransfer.ToEmployeeId, salesOrder.DeliveryType);
                _salesOrderService.DeleteOrderWithZeroItems(tableTransfer.FromTableId, tableTransfer.FromEmployeeId,0);
            }
            else if (filter == 2 && (salesOrder.Status != DocumentStatus.Open && salesOrder.Status != DocumentStatus.New && salesOrder.Status != DocumentStatus.Ordered))
            {
                _salesOrderService.Update(tableTransfer.SalesOrderId, salesOrder, false);
                _repository.UpdatePaymentOnTrasfer(salesOrder.Id, ClId, salesOrder.EmployeeId.Value);
                _displayRepository.TransferOrDeliveryTypeDisplayScreenOrder(salesOrder.Id, tableTransfer.ToTableId, tableTransfer.ToEmployeeId, salesOrder.DeliveryType);
                _salesOrderService.DeleteOrderWithZeroItems(tableTransfer.FromTableId, tableTransfer.FromEmployeeId,2);
            }
            else
            {
                // Every other case is rejected: for example an Ordered order, or a non-open order
                // when filter is not 2. The pending record is deleted before the localized
                // exception is thrown, so a rejected transfer does not stay pending.
                Delete(id);
                throw new DralazaGeneralException(_posConfig.Localizator.Get("Posoria nuk mund te ju trasnferohet sepse eshte mbyllur", _posConfig.LanguageCode));
            }
            // Only accepted transfers reach this point. The log entry is written before the
            // pending record is deleted, and the returned empty TableTransfer carries no data.
            _repository.CreateTableTransferLog(tableTransfer);
            Delete(id);

            return new TableTransfer();

        }
        public object CreateTransferLog(TableTransfer tableTransfer)
        {
            // Overwrites any Date the caller supplied with the local current time.
            tableTransfer.Date = DateTime.Now;
            return _repository.CreateTableTransferLog(tableTransfer);
        }
        public object ApproveTransferBulk(Guid employeeId, int filter, Guid ClId,string deviceId)
        {
            // Ids are collected first so each approval loads its own record. Any exception is
            // counted instead of stopping the loop. Example: 5 pending transfers of which 2 throw
            // give TransferList 3 and ExempSum 2. Rejected ones have already been deleted inside
            // ApproveTransfer.
            var list = _repository.Search(g => g.Where(gg=>gg.ToEmployeeId == employeeId)).Select(g => g.Id).ToList();
            var count = 0;
            var ex = 0;
            foreach (var item in list)
            {
                try
                {
                    ApproveTransfer(item, filter, ClId,deviceId);
                    count += 1;
                }
                catch (Exception)
                {
                    
                    ex += 1;
                }
            }
            var result = new
            {
                TransferList = count,
                ExempSum=ex
            };
            return result;
        }
        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
        public void DeleteByEmployeeId(Guid employeeId)
        {
            // The list is materialized before the loop, so deletions happen one Id at a time on a
            // fixed set rather than while the query is being read.
            var list = _repository.Search(null).Where(e => e.ToEmployeeId == employeeId).ToList();
            foreach (var item in list)
            {
                _repository.Delete(item.Id);
            }
        }
    }
}
