/*
 * Declares create, read, update and delete for makers, with a search that takes no filter.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IMakerService
    {
        IEnumerable<Maker> Search();
        Maker Details(Guid id);
        Maker Create(Maker maker);
        Maker Update(Guid id, Maker maker);
        void Delete(Guid id);
    }
}
