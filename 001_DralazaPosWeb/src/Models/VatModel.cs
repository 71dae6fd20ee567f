/*
 * Holds a VAT level with a deleted flag and rejects negative levels.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class VatModel : Contracts.BaseModel
    {
        public Guid Id { get; set; }

        public double Level { get; set; }

        public bool Deleted { get; set; }

        /// <summary>
        /// Zero is allowed, so a level of 0 passes while -0.5 adds a Level error. The close
        /// argument is ignored, and a valid model returns itself.
        /// </summary>
        public Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (Level < 0)
            {
                errors.Add("Level", ValidationMessage.LessThan(0));
            }                

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
