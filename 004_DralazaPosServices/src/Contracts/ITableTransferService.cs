/*
 * Declares table transfer operations: search and delete by employee, single and bulk creation,
 * single and bulk approval, and logging.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;

#nullable enable

namespace Dralaza.Pos.Services.Contracts
{
    public interface ITableTransferService
    {
        IEnumerable<TableTransfer> Search(Guid employeeId);
        TableTransfer Create(TableTransfer tableTransfer);

        object CreateBulk(
            List<TableTransfer> tableTransfers);

        /// <summary>
        /// Single approval takes the same int filter, ClId and device identifier as
        /// ApproveTransferBulk, plus the transfer Guid.
        /// </summary>
        TableTransfer ApproveTransfer(Guid id, int filter, Guid ClId, string deviceId);

        void Delete(Guid id);

        void DeleteByEmployeeId(Guid employeeId);

        object ApproveTransferBulk(Guid employeeId, int filter, Guid ClId, string deviceId);

        object TransferAllActive(Guid employeeId,Guid clId);

        object CreateTransferLog(TableTransfer tableTransfer);
    }
}
