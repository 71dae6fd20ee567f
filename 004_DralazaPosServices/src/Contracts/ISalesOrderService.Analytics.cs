using Dralaza.Common.Model;
using Dralaza.Common.Model.CompositeItemStats;
using Dralaza.Common.Model.CompositeItemStats.Grouping;
using Dralaza.Common.Model.Items;
using Dralaza.Common.Model.SalesOrders;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Services.Contracts
{
    /// <summary>
    /// This contract covers the close-out and grouping reports over transaction items. Every date
    /// range is inclusive by calendar day, and the time of day of from and to is ignored.
    /// </summary>
    public interface ISalesOrderService
    {
        /// <summary>
        /// Returns null, not an empty list, when the underlying item query yields null. The
        /// companies argument does not restrict which items are counted.
        /// </summary>
        Task<List<CompositeItemStats>> GetItemsWithStatistics(DateTime? from, DateTime? to, List<Guid>? companies = null);

        /// <summary>
        /// Returns one row per item and grouped date. Like the method above, it can return null.
        /// </summary>
        Task<List<CompositeItemStats>> GetGroupedByDateItemsWithStatistics(DateTime? from, DateTime? to);

        /// <summary>
        /// Gets items grouped by item along with profit calculations
        /// </summary>        
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetItemsGroupedById(DateTime from, DateTime to, IEnumerable<Guid> companies = null);

        /// <summary>
        /// Gets items grouped by date along with profit calculations
        /// </summary>        
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetItems(DateTime from, DateTime to, IEnumerable<Guid> companies = null);

        /// <summary>
        /// Gets items grouped by type along with profit calculations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>        
        Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByType(Guid id, DateTime from, DateTime to);

        /// <summary>
        /// Gets items grouped by payment method along with profit calculations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByPaymentMethod(Guid id, DateTime from, DateTime to);

        /// <summary>
        /// Gets items grouped by user along with profit calculations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByUser(Guid id, DateTime from, DateTime to);

        /// <summary>
        /// Gets items grouped by tax along with profit calculations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByTax(Guid id, DateTime from, DateTime to);

        /// <summary>
        /// Gets items grouped by date along with profit calculations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetGroupedByDateItems(DateTime from, DateTime to, IEnumerable<Guid> companies = null);
        /// <summary>
        /// Gets items grouped by user along with profit calculations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>        
        Task<IEnumerable<ItemsGrouping>> GetGroupedByUserItems(DateTime from, DateTime to, IEnumerable<Guid> companies = null);

        /// <summary>
        /// Gets items grouped by payment method along with profit calculations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>        
        Task<IEnumerable<ItemsGrouping>> GetGroupedByPaymentMethodItems(DateTime from, DateTime to);

        /// <summary>
        /// Gets items grouped by date along with profit calculations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetGroupedByDateItems(DateTime from, DateTime? to);

        /// <summary>
        /// Gets items grouped by name along with profit calculations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetGroupedByItems(DateTime from, DateTime? to);

        /// <summary>
        /// Gets returned items grouped by payment method
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetGroupedByPaymentMethodReturnings();

        /// <summary>
        /// Gets returned items grouped by payment method
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        Task<IEnumerable<ItemsGrouping>> GetGroupedByPaymentMethodReturnings(DateTime from, DateTime to);
    }
}
