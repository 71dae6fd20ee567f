/*
 * Adds employee details and a stock reset flag to the shared document model, and sends validation
 * through DocumentModel.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class StockChangeModel : DocumentModel
    {
        public Guid? EmployeeId { get; set; }

        public EmployeeModel Employee { get; set; }

        public string PointEmployeeName { get; set; }

        public bool IsStockReset { get; set; }

        /// <summary>
        /// Declared with new, so it runs only when called through a StockChangeModel reference. It
        /// adds no checks of its own: it rethrows the base errors as a fresh
        /// DralazaPosValidationException and otherwise returns this.
        /// </summary>
        public new Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException ex)
            {
                foreach (var error in ex.Errors)
                {
                    errors.Add(error.Key, error.Value);
                }
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
