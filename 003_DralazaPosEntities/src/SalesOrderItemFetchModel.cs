/*
 * Carries one sales order item for reading, joined with the product fields callers need, such as
 * name, price, VAT, combo flags, barcodes and happy-hour entries, so no further lookups are
 * required. Quantity and PricePerUnit are non-nullable here, so Total multiplies them directly
 * with no null fallback.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class SalesOrderItemFetchModel
    {
        public Guid SalesOrderId { get; set; }
        public string ProductName { get; set; }
        public Guid ProductId { get; set; }
        public double Vat { get; set; }
        public double Price { get; set; }
        public double? StaffPrice { get; set; }
        public bool IsCombo { get; set; }
        public bool IsDynamicCombo { get; set; }
        public bool IsMultiCombo { get; set; }
        public bool DynamicQuantityFlag { get; set; }
        public double? DynamicQuantity { get; set; }
        public Guid SalesOrderItemId { get; set; }
        /// <summary>
        /// This is the unit price stored on the item, separate from the product's Price above, and
        /// Total uses this value.
        /// </summary>
        public double PricePerUnit { get; set; }
        public double Quantity { get; set; }
        public bool IsPrinted { get; set; }
        public double IndexNumber { get; set; }
        public double LastQuantity { get; set; }
        public DateTime? ItemLastUpdated { get; set; }
        /// <summary>
        /// Gives the line total as Quantity times PricePerUnit. For example, 2 × 4.5 = 9, and a
        /// default item with both values at 0 gives 0.
        /// </summary>
        public double Total
        { get { return this.Quantity * this.PricePerUnit; } }
        public double LastUpdatedQuantity { get; set; }
        public string Description { get; set; }
        public Guid VatId { get; set; }
        public bool? IsComboItem { get; set; }
        public Guid? ComboParentId { get; set; }
        public string Barcode { get; set; }
        public string InnerCode { get; set; }
        public double? VoucherValue { get; set; }
        public bool? HasVouchers { get; set; }
        public bool? ItemReturnFlag { get; set; }
        public bool? Damaged { get; set; }
        public Guid? VoucherId { get; set; }
        public bool? DefaultVoucher { get; set; }
        public bool? HappyHourFlag { get; set; }
        public PriceType? PriceType { get; set; }
        public ProductType? ProductType { get; set; }
        public double? ScreenLastQuantity { get; set; }
        public List<ProductHappyHour> ProductHappyHour { get; set; }
        public bool? CourseSpliter { get; set; }
        public string ProductServiceFee { get; set; }
        public bool? ServiceFee { get; set; }
        public string ProductUnit { get; set; }
        public string Tag { get; set; }
        public string IntegrationData { get; set; }
    }
}
