/*
 * A join row that links one reservation to one table by id, with navigation properties to both.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
namespace Dralaza.Pos.Entities
{
    public class ReservationTable
    {
        #region Properties
        public Guid Id { get; set; }
        public Guid ReservationId { get; set; }
        public Reservation Reservation { get; set; }
        public Guid TableId { get; set; }
        public Table Table { get; set; }
        #endregion
    }
}
