/*
 * Attaches an add-on product to a parent product with a quantity. IsValid requires an Id, both
 * product ids and a quantity of at least 1, collecting every failure into one
 * DralazaPosValidationException.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class ProductAddon : IEntity
    {
        public Guid Id { get; set; }

        public Guid? ProductId { get; set; }
        public Product Product { get; set; }

        public double Quantity { get; set; }

        public Guid? ParentProductId { get; set; }
        public Product ParentProduct { get; set; }

        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();

            // Error keys here are lower-case, matching PosConfiguration rather than Printer or
            // Product.
            if (Id.IsNullOrEmpty())
            {
                errors.Add("id", ValidationMessage.Required());
            }

            if (ProductId.IsNullOrEmpty())
            {
                errors.Add("productId", ValidationMessage.Required());
            }

            // Any value from 1.0 up passes, fractions included: 1.5 passes, while 0.5 and 0 fail
            // with the LessThan(1) message.
            if (Quantity < 1.0)
            {
                errors.Add("quantity", ValidationMessage.LessThan(1));
            }

            if (ParentProductId.IsNullOrEmpty())
            {
                errors.Add("parentProductId", ValidationMessage.Required());
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
