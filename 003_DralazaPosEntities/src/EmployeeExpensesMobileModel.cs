/*
 * Describes one expense entry for an employee: who, how much, when, for which item and with what
 * description.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class EmployeeExpensesMobileModel
    {
        public Guid EmployeeId { get; set; }
        public String Name { get; set; }
        public Double Amount { get; set; }
        public DateTime Date { get; set; }
        public String Item { get; set; }
        public String Description { get; set; }
    }
}
