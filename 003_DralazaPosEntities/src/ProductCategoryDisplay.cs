/*
 * Links a product category to a display by id and records the source device as a string; it has no
 * validation.
 */
using Dralaza.Pos.Entities.Contracts;
using System;

namespace Dralaza.Pos.Entities
{
    public class ProductCategoryDisplay
    {
        public Guid Id { get; set; }

        public Guid ProductCategoryId { get; set; }

        public Guid DisplayId { get; set; }
        public Display Display { get; set; }

        public string SourceDeviceId { get; set; }
    }
}
