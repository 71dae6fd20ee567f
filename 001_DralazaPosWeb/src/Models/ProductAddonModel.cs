/*
 * Links an add-on product to a parent product with a quantity; IsValid requires both product ids
 * and a quantity of at least one, collecting all failures before throwing.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class ProductAddonModel : BaseModel
    {
        public Guid Id { get; set; }
        public Guid? ProductId { get; set; }
        public ProductModel Product { get; set; }
        public double Quantity { get; set; }
        public Guid? ParentProductId { get; set; }
        public ProductModel ParentProduct { get; set; }
        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (ProductId.IsNullOrEmpty()) errors.Add("productId", ValidationMessage.Required());
            // Quantity is a double, so fractional values below one fail: 0.5 is rejected, while 1
            // and 1.5 pass.
            if (Quantity < 1) errors.Add("quantity", ValidationMessage.LessThan(1)); 
            if (ParentProductId.IsNullOrEmpty()) errors.Add("parentProductId", ValidationMessage.Required());

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
