/*
 * Declares reading audit records and an untyped query of deleted records between a start and an
 * end date.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IAuditService
    {
        IEnumerable<Audit> Search();
        Audit Details(Guid id);
        object AuditDeletedRecords(DateTime startDate, DateTime endDate);

    }
}
