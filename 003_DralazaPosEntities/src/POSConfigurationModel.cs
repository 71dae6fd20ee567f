/*
 * Holds optional automatic sales-day closing settings: whether to close and when.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class POSConfigurationModel
    {
        public bool? CloseSalesDayAutomatically { get; set; }
        public DateTime? ClosedTime { get; set; }
    }
}
