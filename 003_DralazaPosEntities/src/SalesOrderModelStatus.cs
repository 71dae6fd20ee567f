/*
 * Summarizes one sales order's state: its table, order and table employees, subtotal and item
 * count.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderModelStatus
    {
        public Guid Id { get; set; }
        public Guid? TableId { get; set; }
        public Guid? EmployeeId { get; set; }
        public Guid? TableEmployeeId { get; set; }
        public double? SubTotal { get; set; }
        public int? ItemsCount { get; set; }
    }
}
