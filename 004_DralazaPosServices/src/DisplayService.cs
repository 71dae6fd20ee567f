/*
 * Manages display records and forwards order-item operations for display screens to the repository
 * unchanged. Create acts as an upsert keyed on DeviceId: a known device only has its Name
 * replaced, so registering a device twice keeps one record. Delete turns any repository failure
 * into a bad-request exception with a localized message.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class DisplayService : IDisplayService
    {
        private readonly IDisplayRepository _repository;
        private readonly PosConfig _posConfig;

        public DisplayService(IDisplayRepository repository , PosConfig posConfig)
        {
            _repository = repository;
            _posConfig = posConfig; 
        }

        public IEnumerable<Display> Search()
        {
            // ToList materializes the query, so callers receive a finished list rather than a
            // deferred sequence.
            return _repository.Search().ToList();
        }

        public Display Details(Guid id)
        {
            return _repository.Details(id);
        }

        public Display Create(Display display)
        {
            // Matching is by DeviceId only. For an existing device, every incoming field except
            // Name is ignored, and the stored Id is kept.
            var existDisplayInDB = _repository.Search().Where(e => e.DeviceId == display.DeviceId).FirstOrDefault();
            if(existDisplayInDB != null)
            {
                existDisplayInDB.Name = display.Name;
                return _repository.Update(existDisplayInDB);
            }
            else
            {
                display.Id = Guid.NewGuid();
                return _repository.Create(display);
            }

        }

        public Display Update(Guid id, Display display)
        {
            var originalDisplay = Details(id);
            bool update = false;
            if (originalDisplay.Name != display.Name)
            {
                originalDisplay.Name = display.Name;
                update = true;

            }

            // Returns the repository's result when Name changed; otherwise it returns the loaded
            // record without a write.
            return update ? _repository.Update(originalDisplay) : originalDisplay;
        }

        public void Delete(Guid id)
        {
            // Every exception from the repository delete is replaced, so the original error type
            // and message are not passed on to the caller.
            try
            {
                _repository.Delete(id);
            }
            catch
            {
                throw new DralazaPosBadRequestException(_posConfig.Localizator.Get("Ekrani nuk mund te fshihet sepse eshte duke u perdorur nga konfigurimi ose nga kategorite e produkteve", _posConfig.LanguageCode));
            }

        }

        /// <summary>
        /// This and the following methods add no logic: arguments go to the repository as given,
        /// and its result is returned as an untyped object.
        /// </summary>
        public object GetDisplayScreenOrderItems(string deviceId, bool finished, bool consilidateMode)
        {
            return _repository.GetDisplayScreenOrderItems(deviceId, finished,consilidateMode);
        }

        public object FinishOrderItem(Guid Id, DateTime? cardDate, DisplayScreenOrderItemStatus? status, bool revert, List<Guid> list)
        {
            return _repository.FinishOrderItem(Id, cardDate,status, revert, list);
        }

        public object FinishAllItems()
        {
            return _repository.FinishAllItems();
        }
        public object ConsolidateAllItems(Guid DocumentId)
        {
            return _repository.ConsolidateAllItems(DocumentId);
        }
        public object ConsolidateItem(Guid Id)
        {
            return _repository.ConsolidateItem(Id);
        }
    }
}
