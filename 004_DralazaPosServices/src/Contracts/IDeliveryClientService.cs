/*
 * Declares create, read, update and delete for delivery clients, with update taking the record id
 * alongside the new entity values.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IDeliveryClientService
    {
        IEnumerable<DeliveryClient> Search();
        DeliveryClient Details(Guid id);
        DeliveryClient Create(DeliveryClient deliveryClient);
        DeliveryClient Update(Guid id, DeliveryClient deliveryClient);
        void Delete(Guid id);
    }
}
