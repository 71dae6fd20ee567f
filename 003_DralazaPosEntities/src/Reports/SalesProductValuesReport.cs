/*
 * Wraps product value points; Total sums their Value and is 0 when Data is null.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesProductValuesReport
    {
        public double Total => Data != null ? Data.Sum(g => g.Value) : 0;
        public List<SalesProductValues> Data { get; set; }
    }
}
