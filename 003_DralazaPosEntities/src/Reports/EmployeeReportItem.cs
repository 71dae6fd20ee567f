/*
 * One employee's line in the employee report: the Employee entity, sales ranking, top product,
 * open order count, quantity and total. IsValid returns this instance.
 */
using Dralaza.Pos.Entities.Contracts;
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class EmployeeReportItem: IEntity
    {
        public Guid Id { get; set; }

        public Employee Employee { get; set; }

        public int RankingBySales { get; set; }

        public string TopProduct { get; set; }

        public int OpenOrdersNumber { get; set; }

        public double Quantity { get; set; }

        public double Total { get; set; }

        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
