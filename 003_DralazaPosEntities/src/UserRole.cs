/*
 * Links a user to a role with Identity's Guid-keyed join type, adding an Id so that it fits
 * IEntity.
 */
using Microsoft.AspNetCore.Identity;

namespace Dralaza.Pos.Entities;

public class UserRole : IdentityUserRole<Guid>, IEntity
{
    public Guid Id { get; set; }

    /// <summary>
    /// No check adds an error, so it returns the same instance.
    /// </summary>
    public IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
