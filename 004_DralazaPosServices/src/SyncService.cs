/*
 * Sends local orders and the product catalogue through a new RMQAPI built from the injected
 * PosConfig, and passes sales report queries to the report repository. Both sync methods catch
 * every exception and return false, so callers learn only success or failure.
 */
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.MessageBroker;

namespace Dralaza.Pos.Services
{
    public class SyncService : ISyncService
    {
        private readonly ISalesOrderRepository _repository;

        private readonly IProductRepository _productRepository;

        private readonly PosConfig _posConfig;

        private readonly ISalesReportRepository _salesReportRepository;

        public SyncService(ISalesOrderRepository repository, PosConfig posConfig, IProductRepository productRepository, ISalesReportRepository salesReportRepository)
        {
            _repository = repository;

            _posConfig = posConfig;

            _productRepository = productRepository;

            _salesReportRepository = salesReportRepository;
        }

        public bool SyncOrders(DateTime? from, DateTime? to, Guid? OrganizationalUnitId, Guid? TenantId)
        {
            try
            {
                // Each nullable argument is read with Value, so a null date, unit or tenant throws
                // InvalidOperationException, which the catch turns into false.
                var orders = _repository.GetOrderSync(from.Value, to.Value, OrganizationalUnitId.Value, TenantId.Value);

                var result = new RMQAPI(_posConfig).SyncOrders(orders);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public object Data(string data, int page, int pageSize)
        {
            // Paging arguments pass through unchanged; the report repository decides the shape of
            // the returned object.
            return _salesReportRepository.Sales(data, page, pageSize);
        }

        public bool SyncAllProducts()
        {
            try
            {
                // Unit and tenant come from configuration here, whereas SyncOrders takes them as
                // arguments.
                var articles = new ProductSyncModel()
                {
                    OrganizationalUnitId = _posConfig.OrganizationalUnitId,
                    TenantId = _posConfig.TenantId,
                    Items = _productRepository.GetAllArticles()
                };

                // An empty catalogue sends nothing, yet the method still returns true.
                if (articles.Items.Count > 0)
                {
                    var result = new RMQAPI(_posConfig).SyncArticles(articles);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
