/*
 * Records a product's stock quantity tied to the document that produced it. Validation requires
 * Id, ProductId and DocumentId and gathers every missing one before throwing a single
 * DralazaPosValidationException. Quantity is not checked, so zero or negative amounts pass.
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
    public class Stock : IEntity
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public Product Product { get; set; }
        public Guid DocumentId { get; set; }
        public Document Document { get; set; }
        public double Quantity { get; set; }

        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            if (this.Id.IsNullOrEmpty())
            {
                dictionary.Add("id", ValidationMessage.Required());
            }

            if (this.ProductId.IsNullOrEmpty())
            {
                dictionary.Add("productId", ValidationMessage.Required());
            }

            if (this.DocumentId.IsNullOrEmpty())
            {
                dictionary.Add("documentId", ValidationMessage.Required());
            }

            // The exception is thrown only after all three checks, so the caller sees every
            // missing field at once. With no errors the entity itself is returned, which allows
            // chained calls.
            if (dictionary.Any()) throw new DralazaPosValidationException(dictionary);

            return this;
        }
    }
}
