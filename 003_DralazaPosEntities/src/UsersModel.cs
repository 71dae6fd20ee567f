/*
 * Summarizes a user for listing: id, name, creation date and role name.
 */
namespace Dralaza.Pos.Entities;

public class UsersModel
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public DateTime? CreatedDate { get; set; }

    public string? RoleName { get; set; }
}
