/*
 * Persisted entity that links a Printer by PrinterId and tags the link with a free-text Type.
 */
using System;
using Dralaza.Pos.Entities.Contracts;

namespace Dralaza.Pos.Entities
{    
    public class GeneralPrinter : IEntity
    {
        public Guid Id { get; set; }     
        public Guid PrinterId { get; set; }
        public Printer Printer { get; set; }
        public string Type { get; set; }           
        /// <summary>
        /// Applies no checks and always returns the same instance.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
