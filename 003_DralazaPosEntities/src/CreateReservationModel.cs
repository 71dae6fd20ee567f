/*
 * Bundles a reservation, its client and the string ids of its tables.
 */
namespace Dralaza.Pos.Entities;

public class CreateReservationModel
{
   public Reservation Reservation { get; set; }
   public ReservationClient ReservationClient { get; set; }
   public string[] ReservationTableIds { get; set; }
}
