/*
 * Names a table plan and carries its auto-order, default, active and deleted flags plus an
 * optional order. The name is validated only when close is true.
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
    public class TablePlanModel : Contracts.BaseModel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool AutoOrder { get; set; }

        public bool DefaultPlan { get; set; }

        public bool Active { get; set; }

        public bool Deleted { get; set; }

        public int? Order { get; set; }

        public Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            // Outside a close request nothing is checked, so the method then returns this without
            // throwing.
            if (close)
            {
                // When closing, Name must be present and at most 255 characters long.
                if (Name.IsNullOrEmpty())
                {
                    errors.Add("Name", ValidationMessage.Required());
                }

                if (Name.IsLongerThan(255))
                {
                    errors.Add("Name", ValidationMessage.LongerThan(255));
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
