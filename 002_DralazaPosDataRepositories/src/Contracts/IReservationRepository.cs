/*
 * Declares reservation work for a date plus a time string: finding free tables and table plans,
 * listing reservations, and creating and updating reservations, their clients and table links.
 * CreateReservation returns the Reservation, and CreateReservationTable takes a reservation id
 * with table ids passed as strings.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
	public interface IReservationRepository : IGenericRepository<Reservation>
	{
		/// <summary>
		/// Differs from GetReservationTables only in that TablePlanId is nullable.
		/// </summary>
		List<ReservationTablesList> GetFilteredReservationTables(Guid? TablePlanId, DateTime Date, string Time);
		List<ReservationTablesList> GetReservationTables(Guid TablePlanId, DateTime Date,string Time);
		List<ReservationTablePlans> GetTablePlansReservations(DateTime Date, string Time);
		List<ReservationsList> ReservationsList(DateTime Date);
		List<ReservationClient> SearchClients();
		Reservation CreateReservation(Reservation reservation);
		bool CreateReservationClient(ReservationClient reservationClient);
		/// <summary>
		/// Table ids arrive as a string array rather than as Guids.
		/// </summary>
		bool CreateReservationTable(Guid reservationId, string[] reservationTableIds);
		TotalModel GetReservationClientsTotals(Guid Id);
		bool UpdateReservationStatus(Reservation reservation);
		int GetFreeReservationTables(DateTime Date, string Time);
		bool UpdateReservation(Reservation reservation);
		bool UpdateReservationClient(ReservationClient reservationClient);
		ReservationClient SearchReservationClientbyId(Guid Id);
		void DeleteClient(Guid Id);

    }
}
