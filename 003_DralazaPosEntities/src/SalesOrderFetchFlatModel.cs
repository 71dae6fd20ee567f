/*
 * Describes one flattened row that holds sales order columns side by side with the columns of a
 * single order item and its product, so one query result can carry both. These order columns
 * include code, number, date, status and amounts. Most item and product fields are nullable, so a
 * row can hold order data with no item data. The only logic is the Total getter. It works from the
 * item's quantity and unit price, not from the order-level SubTotal and VatAmount.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderFetchFlatModel
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>
        /// The table and employee fields describe the order; every row of the same order repeats
        /// them.
        /// </summary>
        public int? TableNumber { get; set; }
        public Guid? TableId { get; set; }
        public string ProductName { get; set; }
        public Guid? ProductId { get; set; }
        public double? Price { get; set; }
        public double? StaffPrice { get; set; }
        public double? Vat { get; set; }
        public bool? IsCombo { get; set; }
        public bool? IsDynamicCombo { get; set; }
        public bool? IsMultiCombo { get; set; }
        public bool? DynamicQuantityFlag { get; set; }
        public double? DynamicQuantity { get; set; }
        /// <summary>
        /// This is null when the row carries no item, which also leaves Quantity and PricePerUnit
        /// empty.
        /// </summary>
        public Guid? SalesOrderItemId { get; set; }
        public double? PricePerUnit { get; set; }
        public double? Quantity { get; set; }
        public bool? IsPrinted { get; set; }
        public double? IndexNumber { get; set; }
        public double? LastQuantity { get; set; }
        public string Code { get; set; }
        public int Number { get; set; }
        public DateTime Date { get; set; }
        public DateTime? LastUpdated { get; set; }
        public bool IssuedFiscal { get; set; }
        public DocumentStatus Status { get; set; }
        /// <summary>
        /// These order-level amounts are non-nullable here, unlike in SalesOrderFetchModel, and
        /// Total below does not use them.
        /// </summary>
        public double SubTotal { get; set; }
        public double VatAmount { get; set; }
        /// <summary>
        /// Gives the line total of this row's item as Quantity times PricePerUnit. For example,
        /// Quantity 3 and PricePerUnit 2.5 give 7.5.
        /// </summary>
        public double Total {
            get
            {
                if (Quantity.HasValue && PricePerUnit.HasValue)
                {
                    return Quantity.Value * PricePerUnit.Value;
                }
                else
                {
                    // If either operand is null the result is 0. Summing Total over many rows
                    // therefore skips rows without item data instead of failing.
                    return 0;
                }
            }
        }
	    public double? LastUpdatedQuantity { get; set; }
        public string Description { get; set; }
        public Guid? VatId { get; set; }
        public Guid? DeliveryClientId { get; set; }
        public bool? DeliveryCompleted { get; set; }
        public int? DeliveryType { get; set; }
        public bool? IsComboItem { get; set; }
        public Guid? ComboParentId { get; set; }
        public DateTime? ItemLastUpdated { get; set; }
        public string Barcode { get; set; }
        public string InnerCode { get; set; }
        public double? VoucherValue { get; set; }
        public bool? HasVouchers { get; set; }
        public bool? ItemReturnFlag { get; set; }
        public bool? ReturnFlag { get; set; }
        public bool? DamagedFlag { get; set; }
        public Guid? ApprovedBy { get; set; }
        public bool? Damaged { get; set; }
        public bool? StaffFlag { get; set; }
        public Guid? VoucherId { get; set; }
        public bool? DefaultVoucher { get; set; }
        public bool? HappyHourFlag { get; set; }
        public Guid? InvoiceClientId { get; set; }
        public string PriceRule { get; set; }
        public PriceType? PriceType { get; set; }
        public ProductType? ProductType { get; set; }
        public Guid? ClientId { get; set; }
        public double? ScreenLastQuantity { get; set; }
        public string IdentifierCode { get; set; }
        public string SpotId { get; set; }
        public string IntegrationResponseId { get; set; }
        public string BankName { get; set; }
        public Guid? OrdersRelationId { get; set; }
        public Guid? ClId { get; set; }
        public bool? CourseSpliter { get; set; }
        public string ProductServiceFee { get; set; }
        public bool? ServiceFee { get; set; }
        public string ProductUnit { get; set; }
        public Guid? ReservationId { get; set; }
        public string IntegrationData { get; set; }
        public PaymentMethod? PaymentMethod { get; set; }
        public bool IssuedTotalOrdersInvoice { get; set; }
        public string Tag { get; set; }
    }
}
