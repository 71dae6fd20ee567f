/*
 * A flat row of one employee's standing for mobile: rank, name, open order count, total and top
 * product name.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class EmployeModelFlatMobile
    {
        public Guid Id { get; set; }
        public int Rank { get; set; }
        public string Name { get; set; }
        public int OpenOrders { get; set; }
        public double Total { get; set; }
        public string TopProduct { get; set; }
    }
}
