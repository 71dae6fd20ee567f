/*
 * Activatable entity for a language, with a name, a code, an active flag and an optional Country
 * link. IsValid collects every failed rule before throwing, so a single call reports a missing Id
 * and any length errors together.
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
    public class Language : IActivatableEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public bool Active { get; set; }
        public Guid? CountryId {get;set;}
        public Country Country {get;set;}
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            if (Id.IsNullOrEmpty())
            {
                validationResult.Add("Id", ValidationMessage.Required());
            }
            // Name and Code are limited only in length. Neither is required to be present, and the
            // Country link is not checked.
            if (Name.IsLongerThan(255))
            {
                validationResult.Add("Name", ValidationMessage.LongerThan(255));
            }
            if (Code.IsLongerThan(255))
            {
                validationResult.Add("Code", ValidationMessage.LongerThan(255));
            }
            if (validationResult.Any())
            {
                throw new DralazaPosValidationException(validationResult);
            }
            return this;
        }
    }
}
