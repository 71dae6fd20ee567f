/*
 * Pairs an employee's id and name with the number Nr.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class EmployeRankMobile
    {
        public Guid Id { get; set; }
        public int Nr { get; set; }
        public string Name { get; set; }
    }
}
