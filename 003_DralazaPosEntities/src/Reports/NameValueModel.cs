/*
 * A plain name paired with a numeric value.
 */
namespace Dralaza.Pos.Entities.Reports
{
    public class NameValueModel
    {
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
