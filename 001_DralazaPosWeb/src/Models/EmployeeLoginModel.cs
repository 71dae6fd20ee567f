using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Web.Models;

/// <summary>
/// Bundle returned after an employee signs in at a point of sale.
/// </summary>
public class EmployeeLoginModel
{
    public EmployeeModel Employee { get; set; }
    public PosConfigurationModel PosConfiguration { get; set; }
    public RoleModel Role { get; set; }
}
