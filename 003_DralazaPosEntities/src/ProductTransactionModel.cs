/*
 * ProductTransactionModel is one stock movement row: product name and code, quantity, action text,
 * date and employee name. ProductTransactionsResultModel bundles a list of these rows with an
 * optional stock reset date, an optional total and optional grouped action values.
 */
using Dralaza.Pos.Entities.Reports;
namespace Dralaza.Pos.Entities
{
    public class ProductTransactionModel
    {
        public string Name { get; set; }
        public string Code { get; set; }
        public double Quantity { get; set; }
        public string Action { get; set; }
        public DateTime Date { get; set; }
        public string EmployeeName { get; set; }

    }
    public class ProductTransactionsResultModel
    {
        #region Properties 
        public DateTime? StockResetDate { get; set; }
        public List<ProductTransactionModel> Transactions { get; set; }
        public double? Total { get; set; }
        public List<ActionValueModel>? GroupedTransactions { get; set; }
        #endregion
    }
}
