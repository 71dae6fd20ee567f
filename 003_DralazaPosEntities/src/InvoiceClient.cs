/*
 * Persisted entity holding an invoice client's identification numbers, name, address, contact
 * details and a free-text Type.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities
{    
    public class InvoiceClient : IEntity
    {
        public Guid Id { get; set; }
        public string FiscalNumber { get; set; }
        public string BusinessNumber { get; set; }
        public string RegisterNumber { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string City { get; set; }
        public string ContactPerson { get; set; }
        public string Telephone { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string Type { get; set; }

        /// <summary>
        /// Enforces no rules. IsValid never throws and returns this instance, so neither the length
        /// nor the presence of any string is checked here.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            return this;
        }
    }
    
}
