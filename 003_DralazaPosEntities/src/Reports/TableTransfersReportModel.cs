/*
 * One table transfer entry: the employees and the tables it moved from and to, each table given by
 * name, letter and number, plus the date, order number, total and a reason.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class TableTransfersReportModel
    {
        public string FromEmployee { get; set; }
        public DateTime Date { get; set; }
        public string ToEmployee { get; set; }
        public string FromTableName { get; set; }
        public string FromTableLetter { get; set; }
        public int FromTableNumber { get; set; }
        public string ToTableName { get; set; }
        public string ToTableLetter { get; set; }
        public int ToTableNumber { get; set; }
        public int OrderNumber { get; set; }
        public double Total { get; set; }
        public string Reason { get; set; }
    }
}
