/*
 * Represents a stock change document, adding the employee who made it, an employee name text and
 * an IsStockReset flag that starts false. Validation adds no checks of its own. It runs the
 * Document checks, copies their errors into a new dictionary and rethrows them in a fresh
 * DralazaPosValidationException, or returns the entity when the base passes.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class StockChange : Document
    {
        public Guid? EmployeeId { get; set; }
        public Employee Employee { get; set; }
        public string PointEmployeeName { get; set; }
        public bool IsStockReset { get; set; } = false;
        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException exc)
            {
                foreach (KeyValuePair<string, string> error in exc.Errors)
                {
                    dictionary.Add(error.Key, error.Value);
                }
            }

            if (dictionary.Any()) throw new DralazaPosValidationException(dictionary);

            return this;
        }
    }
}
