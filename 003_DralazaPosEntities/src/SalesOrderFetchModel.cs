/*
 * Defines two read shapes for sales orders, each with its item list nested as
 * SalesOrderItemFetchModel entries. The second shape adds table letter and name, client name and
 * card number, a fiscal-copy flag and a derived delivery confirmation. Both shapes compute Total
 * from the nullable SubTotal and VatAmount. The flat row model instead multiplies quantity by unit
 * price for each item.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderFetchModel
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public string Code { get; set; }
        public int Number { get; set; }
        public DateTime Date { get; set; }
        public DateTime? LastUpdated { get; set; }
        public bool IssuedFiscal { get; set; }
        public DocumentStatus Status { get; set; }
        public double? SubTotal { get; set; }
        public double? VatAmount { get; set; }
        /// <summary>
        /// Adds VatAmount to SubTotal. For example, 100 and 20 give 120. If either is null the
        /// result is 0 rather than a partial sum, so SubTotal 100 with a null VatAmount reports 0.
        /// </summary>
        public double Total
        {
            get
            {
                if (SubTotal.HasValue && VatAmount.HasValue)
                {
                    return SubTotal.Value + VatAmount.Value;
                }
                else
                {
                    return 0;
                }
            }
        }
        public string EmployeeName { get; set; }
        public int? TableNumber { get; set; }
        public Guid? TableId { get; set; }
        public bool? DeliveryCompleted { get; set; }
        public int? DeliveryType { get; set; }
        public Guid? DeliveryEmployeeId { get; set; }
        public string DeliveryEmployeeName { get; set; }
        public Guid? DeliveryClientId { get; set; }
        public string DeliveryClientName { get; set; }
        public string Address { get; set; }
        public string Telephone { get; set; }
        public bool? ReturnFlag { get; set; }
        public Guid? ClientId { get; set; }
        public bool? DamagedFlag { get; set; }
        public bool? StaffFlag { get; set; }
        public Guid? ApprovedBy { get; set; }
        public Guid? InvoiceClientId { get; set; }
        public string IdentifierCode { get; set; }
        public string SpotId { get; set; }
        public string IntegrationResponseId { get; set; }
        public string BankName { get; set; }
        /// <summary>
        /// Holds the order's lines in their fetch shape; each line computes its own total from
        /// quantity and unit price.
        /// </summary>
        public List<SalesOrderItemFetchModel> SalesOrderItems { get; set; }
        public Guid? OrdersRelationId { get; set; }
        public Guid? ClId { get; set; }
        public double? TotalCardPayed { get; set; }
        public Guid? ReservationId { get; set; }
        public PaymentMethod? PaymentMethod { get; set; }
        public bool IssuedTotalOrdersInvoice { get; set; }
    }

    /// <summary>
    /// Holds a wider view of a sales order, with table naming, client details, card totals and a
    /// fiscal-copy flag besides the header fields.
    /// </summary>
    public class SalesOrderFetchModelLiveTicker
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public string Code { get; set; }
        public int Number { get; set; }
        public DateTime Date { get; set; }
        public DateTime? LastUpdated { get; set; }
        public bool IssuedFiscal { get; set; }
        public DocumentStatus Status { get; set; }
        public double? SubTotal { get; set; }
        public double? VatAmount { get; set; }
        /// <summary>
        /// Follows the same rule as SalesOrderFetchModel.Total: SubTotal plus VatAmount, or 0 when
        /// either is missing.
        /// </summary>
        public double Total
        {
            get
            {
                if (SubTotal.HasValue && VatAmount.HasValue)
                {
                    return SubTotal.Value + VatAmount.Value;
                }
                else
                {
                    return 0;
                }
            }
        }
        public string EmployeeName { get; set; }
        public int? TableNumber { get; set; }
        public string TableLetter { get; set; }
        public string TableName { get; set; }
        public Guid? TableId { get; set; }
        public bool? DeliveryCompleted { get; set; }
        public int? DeliveryType { get; set; }
        public Guid? DeliveryEmployeeId { get; set; }
        public string DeliveryEmployeeName { get; set; }
        public Guid? DeliveryClientId { get; set; }
        public string DeliveryClientName { get; set; }
        public string Address { get; set; }
        public string Telephone { get; set; }
        public bool? ReturnFlag { get; set; }
        public Guid? ClientId { get; set; }
        public bool? DamagedFlag { get; set; }
        public bool? StaffFlag { get; set; }
        public Guid? ApprovedBy { get; set; }
        public string IntegrationResponseId { get; set; }
        /// <summary>
        /// Derived only from IntegrationResponseId. A null, empty or whitespace-only id gives null,
        /// and any id with visible text gives true. For example, " " gives null and "A1" gives
        /// true.
        /// </summary>
        public bool? DeliveryConfirmed
        {
            get
            {
                if(string.IsNullOrWhiteSpace(this.IntegrationResponseId))
                {
                    return null;
                }
                else if(!string.IsNullOrWhiteSpace(this.IntegrationResponseId))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        public PaymentMethod? PaymentMethod { get; set; }
        public string ClientName { get; set; }
        public string ClientCardNumber { get; set; }
        public string IdentifierCode { get; set; }
        public string SpotId { get; set; }
        public bool? IssuedFiscalCopy { get; set; }
        public List<SalesOrderItemFetchModel> SalesOrderItems { get; set; }
    }
}
