/*
 * Declares create, read, update and delete for clients; search returns an untyped object rather
 * than a typed list.
 */
using Dralaza.Pos.Entities;
using System;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IClientService
    {
        object Search();
        Client Details(Guid id);
        Client Create(Client client);
        Client Update(Guid id, Client client);
        void Delete(Guid id);
    }
}
