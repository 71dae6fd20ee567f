/*
 * Serves stock queries and IP table maintenance through two injected repositories. Stock reads add
 * eager loading or a per-id loop here. IP table writes assign ids or copy changed fields here
 * before the repository persists them.
 */
using Dralaza.Pos.Data.Repositories;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.MessageBroker;
using Microsoft.EntityFrameworkCore;

namespace Dralaza.Pos.Services
{
    public class StockService : IStockService
    {
        private readonly IStockRepository _repository;
        private readonly IIpTablesRepository _ipTablesRepository;

        public StockService(IStockRepository repository, IIpTablesRepository ipTablesRepository)
        {
            _repository = repository;
            _ipTablesRepository = ipTablesRepository;
        }

        public IEnumerable<Stock> Search()
        {
            // Include is the Entity Framework Core extension, so the repository's Search must
            // return a query, and nothing runs until the caller enumerates the result.
            return _repository.Search().Include(e => e.Product).Include(e => e.Document);
        }

        public double ProductStock(Guid productId)
        {
            return _repository.ProductStock(productId);
        }

        public object ProductsStock(List<Guid> productIds)
        {
            // ToList runs one repository lookup per id at once; an empty list yields an empty
            // result, and a repeated id yields a repeated pair.
            return productIds.Select(id => new { ProductId = id, Stock = _repository.ProductStock(id) }).ToList();
        }

        #region IpTables
        public IEnumerable<IpTable> SearchIpTables()
        {
            return _ipTablesRepository.Search();
        }

        public IpTable Details(Guid id)
        {
            return _ipTablesRepository.Details(id);
        }

        public IpTable Create(IpTable ipTable)
        {
            // Any id the caller set is overwritten.
            ipTable.Id = Guid.NewGuid();
            return _ipTablesRepository.Create(ipTable);
        }

        public IpTable Update(Guid id, IpTable ipTable)
        {
            var entity = Details(id);

            bool isUpdated = false;

            if (entity.Name != ipTable.Name)
            {
                entity.Name = ipTable.Name;
                isUpdated = true;
            }

            if (entity.IP != ipTable.IP)
            {
                entity.IP = ipTable.IP;
                isUpdated = true;
            }

            // The repository is written only when Name or IP differed, and the loaded entity is
            // returned either way; for example, the same name with a new IP copies just IP and
            // then saves.
            if (isUpdated)
            {
                _ipTablesRepository.Update(entity);
            }

            return entity;
        }

        public void Delete(Guid id)
        {
            _ipTablesRepository.Delete(id);
        }
        #endregion
    }
}
