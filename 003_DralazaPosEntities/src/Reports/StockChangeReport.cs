/*
 * Wraps stock change documents as an IEntity. No totals are derived, and IsValid returns the same
 * instance.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class StockChangeReport : IEntity
    {
        public Guid Id { get; set; }

        public List<StockChangeReportItem> Items { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
