/*
 * Defines a product category that can nest under a parent and hold children, with a color, order
 * values, printer and display links, vouchers and happy hours. IsValid requires an Id and a Name
 * and caps Name and Color at 255 characters.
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
    public class ProductCategory : IActivatableEntity
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Parent and Children both point to ProductCategory, forming a tree; a null ParentId
        /// leaves a category without a parent.
        /// </summary>
        public Guid? ParentId { get; set; }
        public ProductCategory Parent { get; set; }

        public string Color { get; set; }

        public IEnumerable<ProductCategoryPrinter> ProductCategoryPrinters { get; set; }

        public IEnumerable<ProductCategoryDisplay> ProductCategoryDisplays { get; set; }

        public int? Order { get; set; }

        public int? MenuOrder { get; set; }

        public bool Active { get; set; }

        public IEnumerable<ProductCategory> Children { get; set; }

        public bool Deleted { get; set; }

        public int CategoryType { get; set; }

        public bool HasVouchers { get; set; }
        public IEnumerable<ProductsVouchers> CategoryVouchers { get; set; }
        public IEnumerable<ProductHappyHour> ProductHappyHour { get; set; }

        /// <summary>
        /// Unlike the other entities, close defaults to true here, but the body never reads it, so
        /// both values check the same fields. Color may be empty; only its length is limited.
        /// </summary>
        public IEntity IsValid(bool close = true)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();

            if (Id.IsNullOrEmpty())
            {
                errors.Add("Id", ValidationMessage.Required());
            }

            if (Name.IsNullOrEmpty())
            {
                errors.Add("Name", ValidationMessage.Required());
            }

            if (Name.IsLongerThan(255))
            {
                errors.Add("Name", ValidationMessage.LongerThan(255));
            }

            if (Color.IsLongerThan(255))
            {
                errors.Add("Color", ValidationMessage.LongerThan(255));
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
