/*
 * Document repository contract adding two reporting queries over an optional date range, grouped
 * by GroupBy: per-item transactions for given products, and totals.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IDocumentRepository : IGenericRepository<Document>
    {
        List<TransactionsItem> TransactionItems(List<Guid> products, DateTime? from, DateTime? to, GroupBy groupBy, bool byProducts);
        List<Transactions> TransactionsTotal(DateTime? from, DateTime? to, GroupBy groupBy);
    }
}
