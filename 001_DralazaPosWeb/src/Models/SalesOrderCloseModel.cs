/*
 * Pairs a sales order fetch model with a payment model, with no logic.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Web.Models
{
    public class SalesOrderCloseModel
    {
        public SalesOrderFetchModel SalesOrder { get; set; }
        public PaymentModel Payment { get; set; }
    }
}
