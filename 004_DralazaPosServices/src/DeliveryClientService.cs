/*
 * Passes delivery client reads and deletes straight to the repository, adding only Id assignment
 * on create and change detection on update. Update loads the stored record, copies Name, Address,
 * Telephone and AdditionalRequest where they differ, and saves only when one of them changed. No
 * uniqueness or format checks are made on any field.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class DeliveryClientService : IDeliveryClientService
    {
        private readonly IDeliveryClientRepository _repository;


        public DeliveryClientService(IDeliveryClientRepository repository)
        {
            _repository = repository;
        }

        public IEnumerable<DeliveryClient> Search()
        {
            return _repository.Search();
        }

        public DeliveryClient Details(Guid id)
        {
            return _repository.Details(id);
        }

        public DeliveryClient Create(DeliveryClient deliveryClient)
        {
            // Overwrites any caller-supplied Id, so each create yields a new record.
            deliveryClient.Id = Guid.NewGuid();
            
            return _repository.Create(deliveryClient);
        }



        public DeliveryClient Update(Guid id, DeliveryClient deliveryClient)
        {
            // Changes go onto the loaded instance, and the returned object is that stored record,
            // not the argument.
            var originalDeliveryClient = Details(id);
            bool update = false;
            if (originalDeliveryClient.Name != deliveryClient.Name)
            {
                originalDeliveryClient.Name = deliveryClient.Name;
                update = true;
            }

            if (originalDeliveryClient.Address != deliveryClient.Address)
            {
                originalDeliveryClient.Address = deliveryClient.Address;
                update = true;
            }

            if (originalDeliveryClient.Telephone != deliveryClient.Telephone)
            {
                originalDeliveryClient.Telephone = deliveryClient.Telephone;
                update = true;
            }

            if (originalDeliveryClient.AdditionalRequest != deliveryClient.AdditionalRequest)
            {
                originalDeliveryClient.AdditionalRequest = deliveryClient.AdditionalRequest;
                update = true;
            }

            // When no field differed, the repository is not called, but the stored record is still
            // returned.
            if (update)
            {
                _repository.Update(originalDeliveryClient);
            }
            return originalDeliveryClient;
        }

        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }

     
    }
}
