/*
 * ReservationClient holds a client's contact details and a priority flag. Reservation ties a date,
 * party size, integer status and creator to one client through ReservationClientId and its
 * navigation property.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Validation;
namespace Dralaza.Pos.Entities
{
    public class ReservationClient
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string Phone { get; set; }
        public string? Email { get; set; }
        public string? AdditionalInfo { get; set; }
        public bool Priority { get; set; }
    }
    public class Reservation : IEntity
    {
        #region Properties
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public string? Description { get; set; }
        public int NumberPersons { get; set; }
        public DateTime Date { get; set; }
        public Guid ReservationClientId { get; set; }
        public ReservationClient ReservationClient { get; set; }
        public int Status { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid CreatedBy { get; set; }
        #endregion

        #region Methods 

        /// <summary>
        /// Performs no checks and always returns this, so every reservation passes validation.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            return this;
        }

        #endregion
    }
}
