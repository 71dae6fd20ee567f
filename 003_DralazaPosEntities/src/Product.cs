/*
 * Models a sellable product with codes, pricing data, stock, VAT, category, unit and maker links,
 * combo flags, voucher and happy-hour collections, and three JSON-typed columns. IsValid works at
 * two levels: with close false it only requires an Id, and with close true it also requires a VAT
 * id and a Name, checks lengths and requires a non-negative Price. All failures are collected and
 * thrown together as DralazaPosValidationException; otherwise the same instance is returned.
 * Because IsValid returns this as IEntity while Product lists only IActivatableEntity, that
 * interface derives from IEntity.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class Product : IActivatableEntity
    {
        public Guid Id { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public double Price { get; set; }

        public string InnerCode { get; set; }

        public string Barcode { get; set; }

        public string ProductImage { get; set; }

        public ProductType ProductType { get; set; }

        public bool StockDecrease { get; set; }

        public Guid? CategoryId { get; set; }
        public ProductCategory Category { get; set; }

        public Guid? UnitId { get; set; }
        public ProductUnit Unit { get; set; }

        public int Order { get; set; }

        public Guid? VatId { get; set; }

        public Vat Vat { get; set; }

        public string Recipe { get; set; }

        public bool IsCombo { get; set; }

        public bool IsDynamicCombo { get; set; }

        /// <summary>
        /// DefaultValue(false) matches the C# default, so a new instance starts false either way.
        /// </summary>
        [DefaultValue(false)]
        public bool IsMultiCombo { get; set; }

        /// <summary>
        /// Active and Deleted are separate flags; nothing here ties one to the other.
        /// </summary>
        public bool Active { get; set; }
        public bool Deleted { get; set; }
        public bool HasVouchers { get; set; }
        public IEnumerable<ProductsVouchers> ProductsVouchers { get; set; }
        public bool DynamicQuantityFlag { get; set; }
        public double? DynamicQuantity { get; set; }
        public double? StaffPrice { get; set; }
        public IEnumerable<ProductHappyHour> ProductHappyHour { get; set; }
        public double? PurchasePrice { get; set; }
        public double? PurchasePriceWithoutVat { get; set; }
        public Guid? MakerId { get; set; }
        public Maker Maker { get; set; }
        public double? Doser { get; set; }
        public double? StockThreshold { get; set; }
        public PriceType PriceType { get; set; }
        /// <summary>
        /// Stored in a PostgreSQL jsonb column but held here as a raw string; this class neither
        /// parses nor validates the JSON.
        /// </summary>
        [Column(TypeName = "jsonb")]
        public string PriceRule { get; set; }
        public bool Ingredient { get; set; }
        public bool? CourseSpliter { get; set; }
        [Column(TypeName = "jsonb")]
        public string ServiceFee { get; set; }
        public string PluCode { get; set; }
        [Column(TypeName = "jsonb")]
        public string IntegrationData { get; set; }
        public bool IsExcludedVAT { get; set; }
        public string ExcludedVATCode { get; set; }
        public string Tag { get; set; }

        /// <summary>
        /// Example: with close false, a non-empty Id but no VatId, no Name and a Price of -5 still
        /// returns this; with close true, the same values add VatId, Name and Price entries and the
        /// method throws. A Price of 0 passes.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();

            if (Id.IsNullOrEmpty())
            {
                errors.Add("Id", ValidationMessage.Required());
            }

            if (close)
            {
                if (VatId.IsNullOrEmpty())
                {
                    errors.Add("VatId", ValidationMessage.Required());
                }

                if (Name.IsNullOrEmpty())
                {
                    errors.Add("Name", ValidationMessage.Required());
                }

                if (Name.IsLongerThan(255))
                {
                    errors.Add("Name", ValidationMessage.LongerThan(255));
                }

                if (Code.IsLongerThan(255))
                {
                    errors.Add("Code", ValidationMessage.LongerThan(255));
                }

                if (ProductImage.IsLongerThan(255))
                {
                    errors.Add("ProductImage", ValidationMessage.LongerThan(255));
                }

                if (Price < 0)
                {
                    errors.Add("Price", ValidationMessage.LessThan(0));
                }
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
