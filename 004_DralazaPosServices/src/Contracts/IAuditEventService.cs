/*
 * Declares read access to audit events: searching all of them and fetching one by id.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IAuditEventService
    {
        IEnumerable<AuditEvent> Search();
        AuditEvent Details(Guid id);
    }
}
