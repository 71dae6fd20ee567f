/*
 * Pairs an optional sales order with a payment in one object.
 */
namespace Dralaza.Pos.Entities
{
    public class SalesOrderClose
    {
        #region Properties
        public SalesOrder? SalesOrder { get; set; }
        public Payment Payment { get; set; }
        #endregion
    }
}
