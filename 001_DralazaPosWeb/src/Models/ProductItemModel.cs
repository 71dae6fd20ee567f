/*
 * Links a product to a parent product with a quantity, a combo price, an order and an optional
 * preselected product and quantity, plus flags for printing and stock handling. IsValid requires
 * both product ids and a quantity that is not negative, and collects all failures before throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Web.Models.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Web.Models
{
    public class ProductItemModel : BaseModel
    {
        public Guid Id { get; set; }
        public Guid? ProductId { get; set; }
        public ProductModel Product { get; set; }
        public double Quantity { get; set; }
        public double ComboPrice { get; set; }
        public bool IsDynamicCombo { get; set; }
        public Guid? ParentProductId { get; set; }
        public ProductModel ParentProduct { get; set; }
        /// <summary>
        /// Order and PreselectedQuantity are nullable, so they can be absent rather than zero.
        /// </summary>
        public int? Order { get; set; }
        public Guid? PreselectedProductId { get; set; }
        public ProductModel PreselectedProduct { get; set; }
        public double? PreselectedQuantity { get; set; }
        public bool LockQuantity { get; set; }
        public bool DoNotPrint { get; set; }
        public bool StockDelivery { get; set; }
        public bool StockTakeAway { get; set; }
        public bool StockInHouse { get; set; }


        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (ProductId.IsNullOrEmpty()) errors.Add("productId", ValidationMessage.Required());
            // Only negative quantities fail, so 0 and 0.5 pass while -1 is rejected.
            if (Quantity < 0) errors.Add("quantity", ValidationMessage.LessThan(1));
            if (ParentProductId.IsNullOrEmpty()) errors.Add("parentProductId", ValidationMessage.Required());

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
