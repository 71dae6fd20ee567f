/*
 * Uses the Identity user token type keyed by Guid, adding no members.
 */
using Microsoft.AspNetCore.Identity;

namespace Dralaza.Pos.Entities;

public class UserToken : IdentityUserToken<Guid>
{
}
