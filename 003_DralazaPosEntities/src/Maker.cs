/*
 * Entity for a maker, with a name, email, telephone, and Active and Deleted flags. IsValid
 * requires a name and limits name, telephone and email to 255 characters. It collects errors under
 * lower-case field keys and throws them together.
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
    public class Maker : IEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public bool Active {get;set;}
        public bool Deleted {get;set;}
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            // Name is the only required field. An empty name produces the required error under the
            // name key.
            if (Name.IsNullOrEmpty())
            {
                validationResult.Add("name", ValidationMessage.Required());
            }
            if (Name.IsLongerThan(255))
            {
                validationResult.Add("name", ValidationMessage.LongerThan(255));
            }
            // Telephone and Email are optional and are checked only for length. The Active and
            // Deleted flags are not validated.
            if (Telephone.IsLongerThan(255))
            {
                validationResult.Add("telephone", ValidationMessage.LongerThan(255));
            }
            if (Email.IsLongerThan(255))
            {
                validationResult.Add("email", ValidationMessage.LongerThan(255));
            }
            if (validationResult.Any())
            {
                throw new DralazaPosValidationException(validationResult);
            }
            return this;
        }
    }
}
