/*
 * Summarizes a group of related orders under one relation id. It holds the order count, total,
 * table, employee, the span from MinDate to MaxDate, and the member order ids packed into one
 * string.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesOrdersRelationModel
    {
        public Guid OrdersRelationId { get; set; }
        public int NumberOrders { get; set; }
        public double Total { get; set; }
        public int TableNumber { get; set; }
        public string EmployeeName { get; set; }
        public DateTime MinDate { get; set; }
        public DateTime MaxDate { get; set; }
        public string OrderIds { get; set; }
    }
}
