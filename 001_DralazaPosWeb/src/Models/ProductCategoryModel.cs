/*
 * Represents a product category in a tree, linked upward through ParentId and Parent and downward
 * through Children, along with the printers, displays, vouchers and happy-hour entries tied to it.
 * IsValid requires a name, limits name and color to 255 characters, and throws one exception
 * listing every failure.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class ProductCategoryModel : BaseModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
        public ProductCategoryModel Parent { get; set; }
        public string Color { get; set; }
        public IEnumerable<ProductCategoryPrinterModel> ProductCategoryPrinters { get; set; }
        public IEnumerable<ProductCategoryDisplay> ProductCategoryDisplays { get; set; }
        /// <summary>
        /// Order and MenuOrder are nullable, so a category can have no position set; CategoryType
        /// is a plain int with no range checked here.
        /// </summary>
        public int? Order { get; set; }
        public int? MenuOrder { get;set;}
        public bool Active { get; set; }
        public bool Deleted { get; set; }
        public int CategoryType { get; set; }
        public IEnumerable<ProductCategoryModel> Children { get; set; }

        public bool HasVouchers { get; set; }
        public IEnumerable<ProductsVouchers> CategoryVouchers { get; set; }
        public IEnumerable<ProductHappyHour> ProductHappyHour { get; set; }

        /// <summary>
        /// The close flag is ignored, so the checks and the returned instance are the same in both
        /// modes.
        /// </summary>
        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();
            if (Name.IsNullOrEmpty()) errors.Add("Name", ValidationMessage.Required());
            if (Name.IsLongerThan(255)) errors.Add("Name", ValidationMessage.LongerThan(255));
            if (Color.IsLongerThan(255)) errors.Add("Color", ValidationMessage.LongerThan(255));
            if (errors.Any()) throw new DralazaPosValidationException(errors);
            return this;
        }
    }
}
