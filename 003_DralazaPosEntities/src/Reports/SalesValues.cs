/*
 * A single named value with an optional time.
 */
using System;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesValues
    {
        public DateTime? Time { get; set; }
        public string Name { get; set; }
        public double Value { get; set; }
    }
}
