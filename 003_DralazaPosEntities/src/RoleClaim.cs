/*
 * An Identity role claim keyed by Guid, adding nothing to the base.
 */
using Microsoft.AspNetCore.Identity;
namespace Dralaza.Pos.Entities
{
    public class RoleClaim : IdentityRoleClaim<Guid>
    {
    }
}
