/*
 * Extends the ASP.NET Core Identity user with a Guid key, adding a PIN, a push token, activity and
 * permission flags, and validates the key and user name.
 */
using System.ComponentModel;
using Microsoft.AspNetCore.Identity;

namespace Dralaza.Pos.Entities;

public class User : IdentityUser<Guid>, IEntity
{
    public string? Pin { get; set; }

    public string? PushToken { get; set; }

    [DefaultValue("false")]
    public bool OneTimeUse { get; set; }

    public bool Deleted { get; set; }

    public DateTime? CreatedDate { get; set; }

    public bool DisplayControllerPermission { get; set; }

    [DefaultValue(true)]
    public bool Active { get; set; }

    /// <summary>
    /// Errors are gathered first and thrown together as one DralazaPosValidationException; only Id
    /// and UserName are checked.
    /// </summary>
    public IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        // Compares with Guid.Empty directly instead of the IsNullOrEmpty extension used by the
        // other entities.
        if (Id == Guid.Empty)
        {
            errors.Add(nameof(Id), ValidationMessage.Required());
        }

        // UserName must be at most 255 characters; a longer name adds a LongerThan(255) error.
        if (UserName!.IsLongerThan(255))
        {
            errors.Add(nameof(UserName), ValidationMessage.LongerThan(255));
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
