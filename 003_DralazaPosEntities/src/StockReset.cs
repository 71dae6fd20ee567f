/*
 * Records a stock reset with its date and a Closed flag.
 */
using System;
using System.ComponentModel;

namespace Dralaza.Pos.Entities
{
    public class StockReset
    {
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// DefaultValue(true) is only metadata, so the property itself still starts as false.
        /// </summary>
        [DefaultValue(true)]
        public bool Closed { get; set; }
    }
}
