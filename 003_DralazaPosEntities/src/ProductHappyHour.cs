/*
 * Holds an optional price for a product id or a product category id, with an optional date range,
 * a days string and a display flag; Product and ProductCategory each reference a collection of
 * these.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class ProductHappyHour : IEntity
    {
        public Guid Id { get; set; }
        public Guid? ProductId { get; set; }
        public Guid? ProductCategoryId { get; set; }
        public double? Price { get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public string Days { get; set; }
        public bool DisplayInInterval { get; set; }
        /// <summary>
        /// Adds no checks, so it always returns this.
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
