/*
 * Holds one report row: a name with a quantity.
 */
namespace Dralaza.Pos.Entities
{
    public class StockChangesItemsReportModel
    {
        public string Name { get; set; }
        public double Quantity { get; set; }
    }
}
