/*
 * Join entity that links one Menu to one Product by their identifiers. IsValid requires all three
 * identifiers, Id, MenuId and ProductId. It gathers every missing one before throwing a single
 * DralazaPosValidationException.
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
    public class MenuItem : IEntity
    {
        public Guid Id { get; set; }
        public Guid MenuId { get; set; }
        public Menu Menu { get; set; }
        public Guid ProductId { get; set; }
        public Product Product { get; set; }
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            if (Id.IsNullOrEmpty())
            {
                validationResult.Add("Id", ValidationMessage.Required());
            }
            // Only the Guid keys are checked, so the Menu and Product navigation objects may be
            // null when this validates.
            if (MenuId.IsNullOrEmpty())
            {
                validationResult.Add("MenuId", ValidationMessage.Required());
            }
            if (ProductId.IsNullOrEmpty())
            {
                validationResult.Add("ProductId", ValidationMessage.Required());
            }
            if (validationResult.Any())
            {
                throw new DralazaPosValidationException(validationResult);
            }
            return this;
        }
    }
}
