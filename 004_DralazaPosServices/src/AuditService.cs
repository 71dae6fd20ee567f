/*
 * Passes audit reads through to the repository: a search that also loads each audit's event, a
 * lookup by id, and a query for deleted records within a date range.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services
{
    public class AuditService : IAuditService
    {
        private readonly IAuditRepository _repository;

        public AuditService(IAuditRepository repository)
        {
            _repository = repository;
        }
        public IEnumerable<Audit> Search()
        {
            return _repository.Search().Include(e=>e.AuditEvent);
        }

        public Audit Details(Guid id)
        {
            return _repository.Details(id);
        }

        /// <summary>
        /// The result is typed as object, so callers get no static type and must cast or serialize
        /// it.
        /// </summary>
        public object AuditDeletedRecords(DateTime startDate, DateTime endDate)
        {
            return _repository.AuditDeletedRecords(startDate, endDate); 
        }
    }
}
