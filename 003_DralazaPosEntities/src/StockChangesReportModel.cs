/*
 * Lists one stock change document for a report by id, code, date, description and employee name.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class StockChangesReportModel
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
        public string PointEmployeeName { get; set; }
    }
}
