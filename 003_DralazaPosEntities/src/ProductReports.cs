/*
 * Holds plain report and lookup shapes for product sales, vouchers, barcodes and service fees.
 * Only ProductSalesValuesReport computes anything: it sums its rows. ProductsBarcode keeps a
 * product's vouchers as a nested list of ProductsVouchersModel. ProductsBarcodeFlatModel places
 * the same product columns and the voucher columns side by side in one row. ProductServiceFee
 * binds its three flags to fixed lowercase JSON keys through Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Entities
{
    public class ProductBetweenHoursSalesReportTotalsModel
    {
        #region Properties
        public double? Total { get; set; }
        public double? Quantity { get; set; }
        #endregion
    }
    public class ProductSalesReportModel
    {
        #region Properties
        public string? ProductName { get; set; }
        public string? Barcode { get; set; }
        public string? InnerCode { get; set; }
        public double? Total { get; set; }
        public double? PricePerUnit { get; set; }
        public double? Quantity { get; set; }
        public string? CategoryType { get; set; }
        public string? Unit { get; set; }
        public double? VoucherValue { get; set; }
        public DateTime? Day { get; set; }
        #endregion
    }

    public class ProductSalesValues
    {
        #region Properties
        public string Name { get; set; }
        public double Total { get; set; }
        public double Quantity { get; set; }
        public string? Unit { get; set; }
        #endregion
    }

    public class ProductSalesValuesReport
    {
        #region Properties
        /// <summary>
        /// Sums Total over every row on each read, so the result follows later changes to Data. A
        /// null Data and an empty list both give 0; rows of 2.5 and 4 give 6.5.
        /// </summary>
        public double Total => Data != null ? Data.Sum(g => g.Total) : 0;
        /// <summary>
        /// Although declared nullable, this never yields null, because both branches produce a
        /// number. For example, quantities 1 and 3 give 4, and a null Data gives 0.
        /// </summary>
        public double? Quantity => Data != null ? Data.Sum(g => g.Quantity) : 0;
        public List<ProductSalesValues> Data { get; set; }
        #endregion
    }

    /// <summary>
    /// Read shape of a product-voucher link, with the voucher Value added; every field is nullable.
    /// </summary>
    public class ProductsVouchersModel
    {
        #region Properties 
        public Guid? VoucherId { get; set; }
        public Guid? ProductId { get; set; }
        public double? Value { get; set; }
        public bool? Default { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public bool? Repeats { get; set; }
        #endregion
    }

    /// <summary>
    /// Nested shape: one product's columns plus its vouchers as a list.
    /// </summary>
    public class ProductsBarcode
    {
        #region Properties
        public Guid Id { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
        public string? InnerCode { get; set; }
        public string ?Barcode { get; set; }
        public Guid? VatId { get; set; }
        public bool IsCombo { get; set; }
        public bool IsDynamicCombo { get; set; }
        public bool IsMultiCombo { get; set; }
        public double VatLevel { get; set; }
        public bool HasVouchers { get; set; }
        public bool? DynamicQuantityFlag { get; set; }
        public double? DynamicQuantity { get; set; }
        public string? PluCode { get; set; }
        public List<ProductsVouchersModel> ProductsVouchers { get; set; }
        #endregion
    }

    /// <summary>
    /// Flat shape: the ProductsBarcode product columns, with the ProductsVouchersModel columns from
    /// VoucherId to Repeats placed inline instead of the list.
    /// </summary>
    public class ProductsBarcodeFlatModel
    {
        #region Properties
        public Guid Id { get; set; }
        public string Name { get; set; }
        public double Price { get; set; }
        public string? InnerCode { get; set; }
        public string ?Barcode { get; set; }
        public Guid? VatId { get; set; }
        public bool IsCombo { get; set; }
        public bool IsDynamicCombo { get; set; }
        public bool IsMultiCombo { get; set; }
        public double VatLevel { get; set; }
        public bool HasVouchers { get; set; }
        public bool? DynamicQuantityFlag { get; set; }
        public double? DynamicQuantity { get; set; }
        public Guid? VoucherId { get; set; }
        public double? Value { get; set; }
        public bool? Default { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public bool? Repeats { get; set; }
        public string? PluCode { get; set; }
        #endregion
    }

    public class ProductServiceFee
    {
        #region Properties
        /// <summary>
        /// Each flag is bound to a fixed lowercase key of the same name in JSON.
        /// </summary>
        [JsonProperty("type")]
        public bool type { get; set; }

        [JsonProperty("flag")]
        public bool flag { get; set; }

        [JsonProperty("automatic")]
        public bool automatic { get; set; }
        #endregion
    }
}
