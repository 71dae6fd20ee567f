/*
 * Sets one product's price within one price list, linking both through required non-nullable ids
 * and navigation properties.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
using System;

namespace Dralaza.Pos.Entities
{
    public class PriceListItem : IEntity
    {
        public Guid Id { get; set; }

        public double Price { get; set; }

        public Guid PriceListId { get; set; }

        public PriceList PriceList { get; set; }

        public Guid ProductId { get; set; }

        public Product Product { get; set; }

        /// <summary>
        /// No checks: a negative Price or empty ids still pass, and this is returned.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            return this;
        }
    }
}
