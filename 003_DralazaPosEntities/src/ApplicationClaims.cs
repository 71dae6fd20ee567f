/*
 * Claim type names for user id and permission, plus area.level permission strings.
 */
namespace Dralaza.Pos.Entities;

public static class ApplicationClaims
{
    public const string UserId = "pos/userId";
    public const string Permission = "pos/permission";

    public static string AreaAccessLevel(string area, string level) => $"{area}.{level}";
}
