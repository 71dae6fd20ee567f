/*
 * A table's placement and size on a plan, its status code and its reservation times; the times are
 * kept as a single string, not as parsed dates.
 */
namespace Dralaza.Pos.Entities
{
    public class ReservationTablesList
    {
        #region Properties
        public Guid? TableId { get; set; }
        public string? TableName { get; set; }
        public string? TableLetter { get; set; }
        public int? TableNumber { get; set; }
        public int? TableX { get; set; }
        public int? TableY { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public int TableStatus { get; set; }
        public string? ReservationTimes { get; set; }
        #endregion
    }
}
