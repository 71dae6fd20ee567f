/*
 * A page of mobile sales orders: the Offset and Limit used, an optional numeric filter, and the
 * resulting orders.
 */
using System.Collections.Generic;

namespace Dralaza.Pos.Entities.Reports
{
    public class SalesOrderMobileMeta
    {
        public int Offset { get; set; }
        public int Limit { get; set; }
        public int? Filter { get; set; }

        public IEnumerable<SalesOrderMobile> SalesOrderMobile { get; set; }
    }
}
