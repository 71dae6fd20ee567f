/*
 * Bank record with an Active flag and an optional Country link through CountryId. IsValid requires
 * only Id and caps Name and Code at 255 characters. Collected errors are thrown together;
 * otherwise the instance is returned.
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
    public class Bank : IActivatableEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Logo { get; set; }
        public bool Active { get; set; }
        public Guid? CountryId { get; set; }
        public Country Country { get; set; }

        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();

            // Error keys here are PascalCase, unlike the camelCase keys used by Audit and
            // Document.
            if (Id.IsNullOrEmpty()) errors.Add("Id", ValidationMessage.Required());
            if (Name.IsLongerThan(255)) errors.Add("Name", ValidationMessage.LongerThan(255));
            if (Code.IsLongerThan(255)) errors.Add("Code", ValidationMessage.LongerThan(255));

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
