/*
 * Treats a vendor purchase line as a plain document item and adds no fields of its own.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class VendorPurchaseItemModel : DocumentItemModel
    {
        /// <summary>
        /// Hides the base method with new, so it applies only through a VendorPurchaseItemModel
        /// reference. It forwards close, repackages any base errors into a new exception, and
        /// otherwise returns this.
        /// </summary>
        public new Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException ex)
            {
                foreach (var err in ex.Errors)
                {
                    errors.Add(err.Key, err.Value);
                }
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
