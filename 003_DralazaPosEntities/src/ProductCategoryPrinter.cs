/*
 * Links a product category to a printer, storing both ids and the printer navigation property.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class ProductCategoryPrinter : IEntity
    {
        public Guid Id { get; set; }

        public Guid ProductCategoryId { get; set; }

        public Guid PrinterId { get; set; }
        public Printer Printer { get; set; }

        /// <summary>
        /// The error dictionary is never filled, so no exception is thrown and this is always
        /// returned.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();



            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
