/*
 * Declares create, read, update and delete for countries, plus a parameterless SetCountry
 * operation that yields a single country.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface ICountryService
    {
        IEnumerable<Country> Search();
        Country Details(Guid id);
        Country Create(Country country);
        Country Update(Guid id, Country country);
        void Delete(Guid id);
        Country SetCountry();
    }
}
