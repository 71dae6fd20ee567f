/*
 * One employee's line in the employee report: the employee, their sales ranking, top product, open
 * order count, and quantity and total figures.
 */
using Newtonsoft.Json;
using System;

namespace Dralaza.Pos.Web.Models.Reports
{
    public class EmployeeReportItemModel
    {
        public Guid Id { get; set; }

        public EmployeeModel Employee { get; set; }

        public int RankingBySales { get; set; }

        public string TopProduct { get; set; }

        public int OpenOrdersNumber { get; set; }

        public double Quantity { get; set; }

        public double Total { get; set; }
    }
}
