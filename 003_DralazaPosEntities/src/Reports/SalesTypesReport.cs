/*
 * A named sales type with its value points; Total sums them, or is 0 when Data is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesTypesReport
    {
        public string Type { get; set; }
        public double Total => Data != null ? Data.Sum(g => g.Value) : 0;
        public List<SalesValues> Data { get; set; }
    }
}
