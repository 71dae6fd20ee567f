/*
 * Groups an Employee with a PosConfiguration and a Role in one object.
 */
namespace Dralaza.Pos.Entities
{
    public class EmployeeLogin
    {        
        public Employee Employee { get; set; }
        public PosConfiguration PosConfiguration { get; set; }
        public Role Role { get; set; }       
    }

}
