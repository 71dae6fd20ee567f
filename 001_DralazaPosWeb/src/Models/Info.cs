/*
 * Pairs an integer rank with a message, keeping the lowercase property names as written.
 */
namespace Dralaza.Pos.Web.Models;

public class Info
{
    public int rank { get; set; }
    public string message { get; set; }
}
