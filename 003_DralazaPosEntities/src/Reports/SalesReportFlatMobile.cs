/*
 * A flat sales row for mobile reports joining product, category, unit, employee and document data:
 * product quantity and total, free quantity, category type, fiscal issue flag, document status,
 * delivery type and table. The reference fields are nullable, so a row can lack a category,
 * employee, status, delivery type or table.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesReportFlatMobile
    {

        public Guid ProductId { get; set; }
        public string ProductName { get; set; }
        public double ProductQuantity { get; set; }
        public double ProductTotal { get; set; }

        public int CategoryType { get; set; }
        public bool? IssuedFiscal { get; set; }
        public double FreeQuantity { get; set; }
        public Guid Id { get; set; }
        public DocumentStatus? DocumentStatus { get; set; }
        public DeliveryType? DeliveryType { get; set; }
        public int? TableNumber { get; set; }
        public Guid? CategoryId { get; set; }
        public string CategoryName { get; set; }
        public string UnitName { get; set; }
        public Guid? EmployeeId { get; set; }
        public string EmployeeName { get; set; }
    }
}
