/*
 * Holds an employee's API code and token with provider name and path.
 */
namespace Dralaza.Pos.Entities;

public class EmployeeAPIInfo
{
    public string ApiCode {  get; set; }
    public string ApiToken { get; set; }
    public string ApiProviderName { get; set; }
    public string DynamicPath { get; set; }
}
