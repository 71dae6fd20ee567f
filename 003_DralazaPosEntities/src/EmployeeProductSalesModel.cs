/*
 * Pairs a name with a quantity held as a double.
 */
namespace Dralaza.Pos.Entities
{
    public class EmployeeProductSalesModel
    {
        public string Name { get; set; }
        public double Quantity { get; set; }
    }
}
