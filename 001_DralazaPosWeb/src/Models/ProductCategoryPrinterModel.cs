/*
 * Joins a product category to a printer; PrinterId is a non-nullable Guid, while ProductCategoryId
 * may be null.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class ProductCategoryPrinterModel : BaseModel
    {
        public Guid Id { get; set; }
        public Guid? ProductCategoryId { get; set; }
        public ProductCategoryModel ProductCategory { get; set; }
        public Guid PrinterId { get; set; }
        public PrinterModel Printer { get; set; }

        /// <summary>
        /// No check adds to the dictionary, so the method returns the instance without throwing in
        /// either mode.
        /// </summary>
        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
