/*
 * Declares table transfer operations: moving payments on transfer, transferring all active items
 * for an employee and ClId, and writing transfer records singly or in bulk.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface ITableTransferRepository : IGenericRepository<TableTransfer>
    {
        bool UpdatePaymentOnTrasfer(Guid DocumentId, Guid ClId, Guid EmployeeId);
        object TransferAllActive(Guid employeeId, Guid clId);
        object CreateBulkTransfers(List<TableTransfer> tableTransfers);
        object CreateTableTransferLog(TableTransfer tableTransfer);
    }
}
