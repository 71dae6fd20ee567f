/*
 * Holds a stock quantity for a product tied to a document, and checks that both the product and
 * document identifiers are set.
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
    public class StockModel : Contracts.BaseModel
    {
        public Guid Id { get; set; }

        public Guid ProductId { get; set; }

        public ProductModel Product { get; set; }

        public Guid DocumentId { get; set; }

        public DocumentModel Document { get; set; }

        public double Quantity { get; set; }

        /// <summary>
        /// Gathers every missing identifier first, so productId and documentId can appear in one
        /// exception. The close argument is accepted but never read, and a valid model returns
        /// itself for chaining.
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
