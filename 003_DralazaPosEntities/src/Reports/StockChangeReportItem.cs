/*
 * One stock change document: date, number, code, description and its product lines. IsValid
 * returns this instance, and nothing is derived from the lines.
 */
using Dralaza.Pos.Entities.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class StockChangeReportItem : IEntity
    {
        public Guid Id { get; set; }

        public DateTime Date { get; set; }

        public int Number { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public List<StockChangeReportItemProduct> Products { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
