/*
 * Manages stock change documents, separating ordinary changes from stock resets by the
 * IsStockReset flag and forwarding reset, close, bulk save and stock queries to the repository.
 * New documents start as drafts numbered from the highest existing number for that status, and
 * only drafts may be edited afterwards. Update loads the stored document, copies the fields that
 * differ, validates, and writes only when something changed. Error messages are translated through
 * the configured localizator and language code.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class StockChangeService : IStockChangeService
    {
        private readonly IStockChangeRepository _repository;
        private readonly IStockRepository _stockRepository;
        private readonly IStockChangeItemService _stockChangeItemService;
        private readonly PosConfig _posConfig;

        public StockChangeService(IStockChangeRepository repository, IStockRepository stockRepository, IStockChangeItemService stockChangeItemService, PosConfig posConfig)
        {
            _repository = repository;
            _stockRepository = stockRepository;
            _stockChangeItemService = stockChangeItemService;
            _posConfig = posConfig;
        }

        /// <summary>
        /// Lists ordinary stock changes only, newest first, with the employee loaded; resets are
        /// listed by SearchStockReset.
        /// </summary>
        public IEnumerable<StockChange> Search()
        {
            //Obtiene todos los datos compatibles con el filtro de busqueda
            return _repository.Search().Where(e=>e.IsStockReset == false).Include(g => g.Employee).OrderByDescending(e => e.Date);
        }
        public IEnumerable<StockChange> SearchStockReset()
        {
            //Obtiene todos los datos compatibles con el filtro de busqueda
            return _repository.Search().Where(e => e.IsStockReset == true).Include(g => g.Employee).OrderByDescending(e => e.Date);
        }
        public StockChange Details(Guid id)
        {
            return _repository.Details(id);
        }

        public StockChange Create(StockChange stockChange)
        {
            stockChange.Id = Guid.NewGuid();
            // The number is computed once and used for both Code and Number so they agree, for
            // example DRAFT-4 with Number 4.
            int number = Number(DocumentStatus.Draft);
            stockChange.Code = $"DRAFT-{number}";
            stockChange.Number = number;
            stockChange.Status = DocumentStatus.Draft;
            stockChange.Date = DateTime.Now;
            // Validation happens after all generated fields are set and before the repository
            // create.
            stockChange.IsValid();

            return _repository.Create(stockChange);
        }
        public object CreateStockReset(StockChange stockChange)
        {
            return _repository.CreateStockReset(stockChange);
        }
        public int CheckOpenStockReset()
        {
            return _repository.CheckOpenStockReset();
        }
        public StockChange Close(Guid id)
        {
            return _repository.Close(id);
        }
        public bool saveStockResetBulk(StockResetDataModel stockResetData)
        {
            return _repository.saveStockResetBulk(stockResetData);
        }
        /// <summary>
        /// Numbers are counted separately per status. With no documents in that status the result
        /// is 1; otherwise it is the highest Number plus one, so drafts numbered 1, 2 and 5 give 6
        /// even though 3 and 4 are unused.
        /// </summary>
        private int Number(DocumentStatus status)
        {
            // The count check comes first because Max over an empty sequence of int throws rather
            // than returning zero.
            int records = _repository.Search().Count(e => e.Status == status);

            if (records == 0)
            {
                return 1;
            }

            return _repository.Search().Where(e => e.Status == status).Select(e => e.Number).Max() + 1;
        }

        public StockChange Update(Guid id, StockChange stockChange)
        {
            StockChange storedStockChange = Details(id);

            // Only drafts can be edited; any other status is rejected with a localized bad-request
            // error before any field is touched.
            if (storedStockChange.Status != DocumentStatus.Draft)
            {
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("This stock change document can not be updated anymore.", _posConfig.LanguageCode));
            }

            bool isModified = false;

            if (storedStockChange.Description != stockChange.Description)
            {
                storedStockChange.Description = stockChange.Description;
                isModified = true;
            }

            // Status itself can be changed here, so an update that moves a draft to another status
            // is the last update the document accepts.
            if (storedStockChange.Status != stockChange.Status)
            {
                storedStockChange.Status = stockChange.Status;
                isModified = true;
            }

            if (storedStockChange.Date != stockChange.Date)
            {
                storedStockChange.Date = stockChange.Date;
                isModified = true;
            }

            if (storedStockChange.EmployeeId != stockChange.EmployeeId)
            {
                storedStockChange.EmployeeId = stockChange.EmployeeId;
                isModified = true;
            }
            if (storedStockChange.PointEmployeeName != stockChange.PointEmployeeName)
            {
                storedStockChange.PointEmployeeName = stockChange.PointEmployeeName;
                isModified = true;
            }
            // Switching IsStockReset moves the document between the lists returned by Search and
            // SearchStockReset.
            if (storedStockChange.IsStockReset != stockChange.IsStockReset)
            {
                storedStockChange.IsStockReset = stockChange.IsStockReset;
                isModified = true;
            }

            // Validation runs before the repository update, so an invalid document is not written.
            storedStockChange.IsValid();

            if (isModified)
            {
                _repository.Update(storedStockChange);
            }

            return storedStockChange;
        }

        public void Delete(Guid id)
        {
            // Deletion goes through the repository's DeleteStockChange method.
            _repository.DeleteStockChange(id);
        }

        public List<ProductWithStockModel> GetProductsAndStock(Guid? documentId)
        {
            return _repository.GetProductsAndStock(documentId);

        }
        public List<ProductWithStockModel> GetProductsAndStockDetailsList(Guid stockChangeId, Guid? employeeId, bool onlyReset = false)
        {
            return _repository.GetProductsAndStockDetailsList(stockChangeId, employeeId, onlyReset);
        }
        public bool stockResetClose(StockResetDataModel stockReset)
        {
            return _repository.stockResetClose(stockReset);
        }
        /// <summary>
        /// The optional stockChangeItemId is passed through unchanged with the document and product
        /// ids; the shape of the dynamic result is decided by the repository.
        /// </summary>
        public dynamic CheckSumQuantity(Guid DocumentId, Guid ProductId, Guid? stockChangeItemId)
        {
            return _repository.CheckSumQuantity(DocumentId, ProductId, stockChangeItemId);
        }
    }
}
