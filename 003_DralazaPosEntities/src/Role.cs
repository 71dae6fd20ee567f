/*
 * An ASP.NET Core Identity role keyed by Guid that also implements IEntity; IsValid adds no
 * checks, so it always returns the role.
 */
using Microsoft.AspNetCore.Identity;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
namespace Dralaza.Pos.Entities
{
    public class Role : IdentityRole<Guid>, IEntity
    {
        #region Properties
        /// <summary>
        /// Overrides the Identity key property while keeping the Guid key type.
        /// </summary>
        public override Guid Id { get; set; }
        #endregion

        #region Methods
        public IEntity IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (errors.Any())
                throw new DralazaPosValidationException(errors);

            return this;
        }

        #endregion
    }
}
