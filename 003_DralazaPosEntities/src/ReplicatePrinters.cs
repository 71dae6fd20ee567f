/*
 * Three optional lists of printer ids, grouped as general, total and regular invoice printers.
 */
namespace Dralaza.Pos.Entities
{
    public class ReplicatePrinters
    {
        #region Properties
        public List<Guid>? GeneralPrinters { get; set; }
        public List<Guid>? TotalPrinters { get; set; }
        public List<Guid>? RegularInvoicePrinters { get; set; }
        #endregion
    }
}
