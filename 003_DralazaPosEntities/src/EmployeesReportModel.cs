/*
 * Per-employee report row with a name, a top product, and a quantity and total that both start at
 * zero.
 */
namespace Dralaza.Pos.Entities
{
    public class EmployeesReportModel
    {
        public string EmployeeName { get; set; }
        public string TopProduct { get; set; }
        public double Quantity { get; set; } = 0;
        public double Total { get; set; } = 0;
    }
}
