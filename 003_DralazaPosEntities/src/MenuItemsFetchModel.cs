/*
 * Nested item shape for a menu fetch: product, category, price and VAT fields for one menu item,
 * with vouchers and happy-hour entries as lists. Unlike MenuFetchFlatModel, most identifiers and
 * numbers here are non-nullable, so a missing value shows up as an empty Guid, 0 or false instead
 * of null.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class MenuItemsFetchModel
    {
        /// <summary>
        /// MenuItemId stays nullable even though MenuId and ProductId are not.
        /// </summary>
        public Guid? MenuItemId { get; set; }
        public Guid MenuId { get; set; }
        public string ProductName { get; set; }        
        public string ProductBarcode { get; set; }
        public Guid ProductId { get; set; }
        public double Vat { get; set; }
        public double Price { get; set; }
        public bool IsCombo { get; set; }
        public bool IsDynamicCombo { get; set; }
        public bool IsMultiCombo { get; set; }
        public string ProductRecipe { get; set; }
        public string ProductImage { get; set; }
        public int ProductOrder { get; set; }
        public Guid VatId { get; set; }
        public string CategoryName { get; set; }
        public int CategoryMenuOrder { get; set; }   
        public Guid CategoryId { get; set; }  
        public string CategoryColor { get; set; }  
        public bool DynamicQuantityFlag { get; set; }
        public double? DynamicQuantity { get; set; }          
        public double? StaffPrice { get; set; }
        
        public bool HasVouchers { get; set; }
        public bool? CourseSpliter {get;set;}
        public List<ProductsVouchersModel> ProductsVouchers { get; set; }
        public List<ProductHappyHour> ProductHappyHour { get; set; }

        public string ProductServiceFee { get; set; }

        public string IntegrationData { get; set; }
    }
}
