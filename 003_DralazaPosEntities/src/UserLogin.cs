/*
 * Uses the Identity external login type keyed by Guid, adding no members.
 */
using Microsoft.AspNetCore.Identity;

namespace Dralaza.Pos.Entities;

public class UserLogin : IdentityUserLogin<Guid>
{
}
