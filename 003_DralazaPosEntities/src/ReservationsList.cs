/*
 * ReservationsList is a reservation with its client's details flattened into columns, plus a
 * status name, joined table names, a total and a nested list of tables. ReservationsListFlatModel
 * repeats the reservation and client columns next to a single table's id, name, letter and number.
 * It has no StatusName, TableNames or Tables list.
 */
using Dralaza.Pos.Entities.Reports;
namespace Dralaza.Pos.Entities
{
    public class ReservationsList
    {
        #region Properties
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public int NumberPersons { get; set; }
        public DateTime Date { get; set; }
        public Guid ReservationClientId { get; set; }
        public string? ReservationClientName { get; set; }
        public string? ReservationClientPhone { get; set; }
        public string? ReservationClientEmail { get; set; }
        public string ReservationClientAdditionalInfo { get; set; }
        public bool ReservationClientPriority { get; set; }
        public int Status { get; set; }
        public string? StatusName { get; set; }
        /// <summary>
        /// Table names as one string, kept apart from the structured Tables list below.
        /// </summary>
        public string? TableNames { get; set; }
        public double? Total { get; set; }
        /// <summary>
        /// Nested per-table detail, using the ReservationTablesList shape.
        /// </summary>
        public List<ReservationTablesList>? Tables { get; set; }
        #endregion
    }

    /// <summary>
    /// One table's columns stand in place of the nested list, so a reservation with two tables
    /// needs two such rows that share the same Id.
    /// </summary>
    public class ReservationsListFlatModel
    {
        #region Properties
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public int NumberPersons { get; set; }
        public DateTime Date { get; set; }
        public Guid ReservationClientId { get; set; }
        public string? ReservationClientName { get; set; }
        public string? ReservationClientPhone { get; set; }
        public string? ReservationClientEmail { get; set; }
        public string ReservationClientAdditionalInfo { get; set; }
        public bool ReservationClientPriority { get; set; }
        public int Status { get; set; }
        public Guid? TableId { get; set; }
        public string? TableName { get; set; }
        public string? TableLetter { get; set; }
        public int? TableNumber { get; set; }
        public double? Total { get; set; }
        #endregion
    }
}
