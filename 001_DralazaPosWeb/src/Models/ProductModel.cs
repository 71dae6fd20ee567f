/*
 * Holds a sellable product with its codes, price, VAT, category, unit, maker, combo flags,
 * vouchers and happy-hour entries, plus several optional prices and stock values. IsValid enforces
 * its rules only when close is true; otherwise it returns the instance without any check.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class ProductModel : BaseModel
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Price is non-nullable, while StaffPrice, PurchasePrice and PurchasePriceWithoutVat are
        /// nullable, so null is distinct from zero for those three.
        /// </summary>
        public double Price { get; set; }
        public string InnerCode { get; set; }
        public string Barcode { get; set; }
        public string ProductImage { get; set; }
        public ProductType ProductType { get; set; }
        /// <summary>
        /// Each link is a nullable Id plus a model or entity object, and the class does not keep
        /// the two in step.
        /// </summary>
        public Guid? VatId { get; set; }
        public VatModel Vat { get; set; }
        public bool StockDecrease { get; set; }
        public int Order { get; set; }
        public Guid? CategoryId { get; set; }
        public ProductCategoryModel Category { get; set; }
        public Guid? UnitId { get; set; }
        public ProductUnitModel Unit { get; set; }
        public string Recipe { get; set; }
        public bool IsCombo { get; set; }
        public bool IsDynamicCombo { get; set; }
        public bool IsMultiCombo { get; set; }
        public bool Active { get; set; }
        public bool Deleted { get; set; }
        public bool HasVouchers { get; set; }
        public IEnumerable<ProductsVouchers> ProductsVouchers { get; set; }

        /// <summary>
        /// DynamicQuantityFlag and the nullable DynamicQuantity are separate members; nothing here
        /// requires the quantity when the flag is set.
        /// </summary>
        public bool DynamicQuantityFlag { get; set; }

        public double? DynamicQuantity { get; set; }

        public double? StaffPrice { get; set; }

        public IEnumerable<ProductHappyHour> ProductHappyHour { get; set; }

        public double? PurchasePrice { get; set; }
        public Guid? MakerId {  get; set; }
        public Maker Maker { get; set; }
        public double? Doser { get; set; }
        public double? StockThreshold { get; set; }

        public PriceType PriceType { get; set; }

        public string PriceRule {  get; set; }

        public double? PurchasePriceWithoutVat { get; set; }
        public bool Ingredient { get; set; }
        public bool? CourseSpliter { get; set; }

        /// <summary>
        /// ServiceFee and PriceRule are stored as strings, so their format is not checked here.
        /// </summary>
        public string ServiceFee { get; set; }
        public string PluCode { get; set; }

        public string IntegrationData { get; set; }
        public bool IsExcludedVAT { get; set; }
        public string ExcludedVATCode { get; set; }

        public string Tag { get; set; }


        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            // With close false no check runs, so a nameless product or a negative price passes.
            if (close)
            {
                if (Name.IsNullOrEmpty()) errors.Add("Name", ValidationMessage.Required());
                if (Name.IsLongerThan(255)) errors.Add("Name", ValidationMessage.LongerThan(255));
                if (VatId.IsNullOrEmpty()) errors.Add("VatId", ValidationMessage.Required());
                if (Code.IsLongerThan(255)) errors.Add("Code", ValidationMessage.LongerThan(255));
                if (ProductImage.IsLongerThan(255)) errors.Add("ProductImage", ValidationMessage.LongerThan(255));
                // Only negative prices fail: 0 passes, while -0.01 is rejected.
                if (Price < 0) errors.Add("Price", ValidationMessage.LessThan(0));
            }


            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
