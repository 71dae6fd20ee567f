/*
 * Declares stock listing, a single product's stock total as a double, and Guid-keyed create, read,
 * update and delete operations for IP table entries.
 */
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IStockService
    {
        IEnumerable<Stock> Search();

        double ProductStock(Guid productId);

        #region IpTables
        IEnumerable<IpTable> SearchIpTables();

        IpTable Details(Guid id);

        IpTable Create(IpTable ipTable);

        IpTable Update(Guid id, IpTable ipTable);

        void Delete(Guid id);
        #endregion
    }
}
