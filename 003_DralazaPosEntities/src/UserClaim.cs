/*
 * Uses the Identity user claim type keyed by Guid, adding no members.
 */
using Microsoft.AspNetCore.Identity;

namespace Dralaza.Pos.Entities;

public class UserClaim : IdentityUserClaim<Guid>
{
}
