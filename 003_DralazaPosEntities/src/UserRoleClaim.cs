/*
 * Uses the Identity role claim type keyed by Guid, adding no members.
 */
using Microsoft.AspNetCore.Identity;

namespace Dralaza.Pos.Entities;

public class UserRoleClaim : IdentityRoleClaim<Guid>
{
}
