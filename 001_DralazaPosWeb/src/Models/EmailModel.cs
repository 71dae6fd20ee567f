/*
 * Holds a recipient address, a subject and a body as plain strings.
 */
namespace Dralaza.Pos.Web.Models;

public class EmailModel
{
    public string Email { get; set; }
    public string Subject { get; set; }
    public string Body { get; set; }
}
