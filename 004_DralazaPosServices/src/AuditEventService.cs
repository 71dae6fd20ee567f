/*
 * Reads audit events from the repository: a search that also loads each event's user, and a lookup
 * of one event by its id.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services
{
    public class AuditEventService : IAuditEventService
    {
        private readonly IAuditEventRepository _repository;

        public AuditEventService(IAuditEventRepository repository)
        {
            _repository = repository;
        }

        public IEnumerable<AuditEvent> Search()
        {
            // Include only works on an IQueryable, so the repository's search must return one. The
            // query is not run until the caller enumerates the result.
            return _repository.Search().Include(e=>e.User);
        }


        public AuditEvent Details(Guid id)
        {
            return _repository.Details(id);
        }
    }
}
