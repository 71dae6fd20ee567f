/*
 * Flat row shape that joins a menu, one of its items, that item's product and category, one
 * voucher and happy-hour pricing in a single object. Almost every field after the menu's own is
 * nullable, so a menu with no items can still be one row with those columns left null.
 * MenuFetchModel and MenuItemsFetchModel hold the same kind of data nested, with vouchers and
 * happy hours as lists.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class MenuFetchFlatModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }        
        public string Icon { get; set; }        
        public bool? Staff { get; set; }
        public bool? Barcode { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Many fields from here on are nullable counterparts of MenuItemsFetchModel members that
        /// are declared non-nullable there, such as MenuId, ProductId, Vat and Price.
        /// </summary>
        public Guid? MenuItemId { get; set; }
        public Guid? MenuId { get; set; }
        public string ProductName { get; set; }        
        public string ProductBarcode { get; set; }
        public Guid? ProductId { get; set; }
        public double? Vat { get; set; }
        public double? Price { get; set; }
        public bool? IsCombo { get; set; }
        public bool? IsDynamicCombo { get; set; }
        public bool? IsMultiCombo { get; set; }
        public string ProductRecipe { get; set; }
        public string ProductImage { get; set; }
        public int? ProductOrder { get; set; }
        public Guid? VatId { get; set; }
        public string CategoryName { get; set; }
        public int? CategoryMenuOrder { get; set; }
        public bool HasVouchers { get; set; }
        public Guid? CategoryId { get; set; }   
        public string CategoryColor { get; set; }   
        public bool DynamicQuantityFlag { get; set; }
        public double? DynamicQuantity { get; set; }     
        public double? StaffPrice { get; set; }
        /// <summary>
        /// VoucherId through Repeats carry a single voucher per row, so a product with several
        /// vouchers takes several rows in this shape.
        /// </summary>
        public Guid? VoucherId { get; set; }
        public double? Value { get; set; }
        public bool? Default { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public bool? Repeats { get; set; }   
        
        /// <summary>
        /// HappyHourDays is a string, while the happy-hour bounds are dates. This class does not
        /// parse it.
        /// </summary>
        public double? HappyHourPrice { get; set; }
        public DateTime? HappyHourFromDate { get; set; }
        public DateTime? HappyHourToDate { get; set; }
        public string HappyHourDays { get; set; }   
        public bool? DisplayInInterval { get; set; }
        public bool? CourseSpliter {get;set;}    
        public string ProductServiceFee { get; set; }    
        public string IntegrationData { get; set; }    
    }
}
