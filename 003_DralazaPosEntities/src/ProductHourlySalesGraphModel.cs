/*
 * Sums hourly sales rows on each read.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class ProductHourlySalesGraphModel
    {
        /// <summary>
        /// Reads Total.Value, so every row needs a Total; null Data gives 0.
        /// </summary>
        public double Total
        {
            get => Data != null ? Data.Sum(g => g.Total.Value) : 0;
        }

        /// <summary>
        /// Sum skips null quantities; an empty list gives 0.
        /// </summary>
        public double? Quantity
        {
            get => Data != null ? Data.Sum(g => g.Quantity) : 0;
        }
        public List<ProductHourlySalesGraphValues> Data { get; set; }
    }
}
