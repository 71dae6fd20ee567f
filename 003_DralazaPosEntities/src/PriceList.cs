/*
 * Names a price list with active and backup flags; validation accepts any state.
 */
using Dralaza.Pos.Entities.Contracts;
using System;

namespace Dralaza.Pos.Entities
{
    public class PriceList : IEntity
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool BackupFlag { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// Performs no checks and always returns this.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
