/*
 * Wraps stock rows as an IEntity. IsValid returns the same instance, and no totals are computed
 * here.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class StockReport : IEntity
    {
        public Guid Id { get; set; }

        public List<StockReportItem> Items { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
