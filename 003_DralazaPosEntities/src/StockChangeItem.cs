/*
 * Records one product line of a stock change, with its quantity, an optional earlier quantity and
 * an optional employee, linked to its document. Validation requires Id, ProductId and DocumentId
 * and collects every missing one. It then throws them together in one
 * DralazaPosValidationException, or returns the item so calls can chain.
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
    public class StockChangeItem : IEntity
    {
        public Guid Id { get; set; }
        public Guid ProductId { get; set; }
        public Product Product { get; set; }
        public double Quantity { get; set; }
        public Guid DocumentId { get; set; }
        public Document Document { get; set; }
        /// <summary>
        /// This is nullable, so an item may carry no earlier quantity; validation does not look at
        /// it.
        /// </summary>
        public double? LastQuantity { get; set; }
        public Guid? EmployeeId { get; set; }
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

            if (dictionary.Any()) throw new DralazaPosValidationException(dictionary);

            return this;
        }
    }
}
