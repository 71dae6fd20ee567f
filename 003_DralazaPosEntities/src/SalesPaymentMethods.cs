/*
 * Holds a total together with an employee name and a payment method name.
 */
namespace Dralaza.Pos.Entities
{
    public class SalesPaymentMethods
    {
        public double Total { get; set; }
        public string EmployeeName { get; set; }
        public string PaymentMethod { get; set; }
    }
}
