/*
 * Declares reservation management: listing reservations for a date, reservation clients, tables
 * and table plans for a date and a time string, creating and updating from a
 * CreateReservationModel, status changes, counts of open reservations and free tables, and saving,
 * fetching and deleting reservation clients.
 */
using Dralaza.Pos.Entities;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IReservationService
    {
        List<ReservationsList> Search(DateTime Date);
        List<ReservationClient> SearchClients();
        /// <summary>
        /// Same inputs as GetReservationTables, except the table plan id is optional here.
        /// </summary>
        List<ReservationTablesList> GetFilteredReservationTables(Guid? TablePlanId, DateTime Date, string Time);
        List<ReservationTablesList> GetReservationTables(Guid TablePlanId, DateTime Date, string Time);
        List<ReservationTablePlans> GetTablePlansReservations(DateTime Date, string Time);
        Reservation Details(Guid id);
        Reservation Create(CreateReservationModel client);
        Reservation Update(Guid id, Reservation client);
        void Delete(Guid id);
        bool UpdateReservationStatus(Reservation reservation);
        object ClientReservationsByStatus(Guid reservationClientId);
        /// <summary>
        /// Both counts return a plain int; the free-table count takes the same date and time string
        /// as the table lookups.
        /// </summary>
        int NumberOpenReservations();
        int GetFreeReservationTables(DateTime Date, string Time);
        bool UpdateReservation(Guid id, CreateReservationModel reservationModel);
        bool SaveClient(ReservationClient reservationClient);
        void DeleteClients(Guid Id);
        ReservationClient ReservationClientDetails(Guid Id);
    }
}
