/*
 * Defines a product unit that can point to a parent unit and carries a RelativeValue plus active
 * and deleted flags; IsValid requires a name of at most 255 characters.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class ProductUnitModel : BaseModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? ParentUnitId { get; set; }
        public ProductUnitModel ParentUnit { get; set; }
        public double RelativeValue { get; set; }
        public bool Active { get; set; }
        public bool Deleted { get; set; }

        /// <summary>
        /// Errors use the lowercase key name, and close is ignored, so both modes run the same
        /// check.
        /// </summary>
        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (Name.IsNullOrEmpty()) errors.Add("name", ValidationMessage.Required());
            if (Name.IsLongerThan(255)) errors.Add("name", ValidationMessage.LongerThan(255));

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
