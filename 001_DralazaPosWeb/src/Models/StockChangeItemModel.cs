/*
 * Represents one product line of a stock change document, with a quantity and an optional
 * LastQuantity. It checks that both the product and the document links are set.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Dralaza.Pos.Web.Models
{
    public class StockChangeItemModel : Contracts.BaseModel
    {
        public Guid Id { get; set; }

        public Guid ProductId { get; set; }

        public Product Product { get; set; }

        public double Quantity { get; set; }

        public Guid DocumentId { get; set; }

        public Document Document { get; set; }

        public double? LastQuantity { get; set; }

        public Guid? EmployeeId { get; set; }

        /// <summary>
        /// Collects every missing-link error before throwing, so a line that lacks both identifiers
        /// reports both keys at once. The close argument is not read here, and a valid line returns
        /// itself.
        /// </summary>
        public Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (ProductId.IsNullOrEmpty())
            {
                errors.Add("productId", ValidationMessage.Required());
            }

            if (DocumentId.IsNullOrEmpty())
            {
                errors.Add("documentId", ValidationMessage.Required());
            }            

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
