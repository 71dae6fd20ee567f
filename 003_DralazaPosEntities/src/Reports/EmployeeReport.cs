/*
 * Wraps a list of per-employee report rows as an IEntity. IsValid returns the same instance
 * unchanged.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class EmployeeReport : IEntity
    {
        public Guid Id { get; set; }

        public List<EmployeeReportItem> Items { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
