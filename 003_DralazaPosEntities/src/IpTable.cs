/*
 * Persisted entity pairing an IP string with a name.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities.Contracts;

namespace Dralaza.Pos.Entities
{    
    public class IpTable : IEntity
    {
        public Guid Id { get; set; }
        public string IP { get; set; }
        public string Name { get; set; }
        
        /// <summary>
        /// Has no checks and always returns the same instance.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            return this;
        }
    }
}
