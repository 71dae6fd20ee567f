/*
 * Groups clock-time entries and sums their sales, free and handover amounts. Each sum is null when
 * Items is null and 0 for an empty list, and nullable Sum skips null per-entry amounts.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities.Reports
{
    public class ClockTimeReport : IEntity
    {
        public Guid Id { get; set; }

        public List<ClockTimeReportItem> Items { get; set; }
        public double? TotalSalesAmount => Items?.Sum(e => e.SalesAmount);
        public double? TotalFreeAmount => Items?.Sum(e => e.FreeAmount);
        public double? TotalHandoverAmount => Items?.Sum(e => e.HandoverAmount);

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
