/*
 * Carries an organisation's name, business and fiscal numbers and city as plain strings, with no
 * validation.
 */
namespace Dralaza.Pos.Web.Models
{
    public class OrganisationInfoModel
    {
        public string Name { get; set; }
        public string BusinessNumber { get; set; }
        public string FiscalNumber { get; set; }
        public string City { get; set; }

    }
}
