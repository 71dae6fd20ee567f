/*
 * Wraps one string value in an object, with no logic.
 */
namespace Dralaza.Pos.Web.Models
{
    public class POSValue
    {
        public string Value { get; set; }
    }
}
