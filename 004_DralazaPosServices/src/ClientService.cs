/*
 * Wraps the client repository with uniqueness checks on code and card number before inserts and
 * edits. Create assigns a fresh Guid, rejects a code or card already held by a stored client, then
 * hands the entity to the repository. Update loads the stored client by id and copies over each
 * field that differs. It re-checks code and card only when they change, and writes back only if
 * something differed. Failures are raised as exceptions whose text comes from the configured
 * localizer in the configured language code.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class ClientService : IClientService
    {
        private readonly IClientRepository _repository;
        /// <summary>
        /// Supplies the localizer and language code used to build every error message thrown in
        /// this class.
        /// </summary>
        private readonly PosConfig _posConfig;

        public ClientService(IClientRepository repository , PosConfig posConfig)
        {
            _repository = repository;
            _posConfig = posConfig;
        }

        /// <summary>
        /// Returns the repository's client list as an untyped object, while Create and Update
        /// filter the typed Search sequence instead.
        /// </summary>
        public object Search()
        {
            return _repository.GetAllClients();
        }

        public Client Details(Guid id)
        {
            return _repository.Details(id);
        }

        public Client Create(Client client)
        {
            // Any Id supplied by the caller is overwritten, so a new client always gets a fresh
            // Guid.
            client.Id = Guid.NewGuid();
            // A null code skips the duplicate check, so many clients may be created without a
            // code.
            if (client.Code != null)
            {
                var sameCode = _repository.Search()
                                .Where(e => e.Code == client.Code);

                if (sameCode.Any())
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky kod eshte ne perdorim.", _posConfig.LanguageCode));
                }
            }

            // The CardNumber != "" and != null tests let many clients share an empty or missing
            // card number.
            var sameCard = _repository.Search().Where(e=> e.CardNumber == client.CardNumber && e.CardNumber != "" && e.CardNumber != null);
            if (sameCard.Any())
            {
                throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky numer eshte ne perdorim.", _posConfig.LanguageCode));
            }
            return _repository.Create(client);
        }

        public Client Update(Guid id, Client client)
        {
            // Edits are applied to the stored instance, not the incoming one, and the stored
            // instance is what gets returned.
            var originalClient = Details(id);
            bool update = false;
            if(originalClient.Name != client.Name)
            {
                originalClient.Name = client.Name;
                update = true;
            }

            // The code is checked only when it changes, so a client that keeps its own code never
            // collides with itself.
            if (originalClient.Code != client.Code)
            {
                var sameCode = _repository.Search()
                                .Where(e => e.Code == client.Code);

                // Clearing the code is always allowed. For example, if the original is "A1" and
                // the new value is null, the throw is skipped even though other clients may also
                // have no code.
                if (client.Code != null && sameCode.Any())
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Ky kod eshte ne perdorim.", _posConfig.LanguageCode));
                }

                originalClient.Code = client.Code;
                update = true;
            }

            // Moving to an empty or null card passes, since the filter ignores stored empty and
            // null cards. A card held by another client throws before any change is saved.
            if (originalClient.CardNumber != client.CardNumber)
            {
                var sameCard = _repository.Search().Where(e => e.CardNumber == client.CardNumber && e.CardNumber != "" && e.CardNumber != null);
                if (sameCard.Any())
                {
                    throw new DralazaPosNotFoundException(_posConfig.Localizator.Get("Kjo kartele eshte ne perdorim.", _posConfig.LanguageCode));
                }
                originalClient.CardNumber = client.CardNumber;
                update = true;
            }

            if (originalClient.PhoneNumber != client.PhoneNumber)
            {
                originalClient.PhoneNumber = client.PhoneNumber;
                update = true;
            }

            if (originalClient.BirthDate != client.BirthDate)
            {
                originalClient.BirthDate = client.BirthDate;
                update = true;
            }

            if(originalClient.Sale != client.Sale)
            {
                originalClient.Sale = client.Sale;
                update = true;
            }
            if (originalClient.Active != client.Active)
            {
                originalClient.Active = client.Active;
                update = true;
            }
            // An exception thrown above leaves before this point, so the repository Update is not
            // reached for partly applied edits. With no differences, nothing is written.
            if (update)
            {
                _repository.Update(originalClient);
            }
            return originalClient;
        }

        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }
    }
}
