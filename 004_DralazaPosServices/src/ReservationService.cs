/*
 * Handles reservations and reservation clients mostly by passing calls through to the reservation
 * repository. A few steps add logic of their own: counting pending reservations near the current
 * time, saving the client before a new reservation and its table links, and copying stored fields
 * over on update. Reads that need the related client query the repository's Search queryable and
 * use EF Core Include. The service holds only its two injected dependencies and keeps no other
 * state between calls.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Services
{
    public class ReservationService : IReservationService
    {
        private readonly IReservationRepository _repository;
        private readonly PosConfig _posConfig;
        public ReservationService(
            IReservationRepository repository,
            PosConfig posConfig)
        {
            _repository = repository;
            _posConfig = posConfig;
        }

        public List<ReservationsList> Search(DateTime Date)
        {
            return _repository.ReservationsList(Date);
        }

        /// <summary>
        /// Counts reservations with Status 0 whose Date lies within fifteen minutes either side of
        /// the current time, bounds included. At 12:00 it counts those dated 11:45 through 12:15.
        /// Matching rows are loaded with ToList before they are counted.
        /// </summary>
        public int NumberOpenReservations()
        {
            DateTime fromDate = DateTime.Now.AddMinutes(-15);
            DateTime toDate = DateTime.Now.AddMinutes(15);

            var numberReservations = _repository.Search().Where(e => e.Status == 0 && e.Date >= fromDate && e.Date <= toDate).ToList().Count();

            return numberReservations;
        }

        public List<ReservationClient> SearchClients()
        {
            return _repository.SearchClients();
        }

        /// <summary>
        /// The Id check picks update or insert. On the insert path a new Guid is written into the
        /// passed object, so the caller can read the new id from it.
        /// </summary>
        public bool SaveClient(ReservationClient reservationClient)
        {
            if (reservationClient.Id.IsNotNull())
                return _repository.UpdateReservationClient(reservationClient);
            else
            {
                reservationClient.Id = Guid.NewGuid();
                return _repository.CreateReservationClient(reservationClient);
            }
        }

        public ReservationClient ReservationClientDetails(Guid Id)
        {
            var details = _repository.SearchReservationClientbyId(Id);
            return details;
        }

        public void DeleteClients(Guid Id)
        {
            _repository.DeleteClient(Id);
        }

        public List<ReservationTablePlans> GetTablePlansReservations(DateTime Date, string Time)
        {
            return _repository.GetTablePlansReservations(Date, Time);
        }

        public List<ReservationTablesList> GetReservationTables(Guid TablePlanId, DateTime Date, string Time)
        {
            return _repository.GetReservationTables(TablePlanId, Date, Time);
        }

        public List<ReservationTablesList> GetFilteredReservationTables(Guid? TablePlanId, DateTime Date, string Time)
        {
            return _repository.GetFilteredReservationTables(TablePlanId, Date, Time);
        }

        public int GetFreeReservationTables(DateTime Date, string Time)
        {
            return _repository.GetFreeReservationTables(Date, Time);
        }

        /// <summary>
        /// Loads the reservation together with its client. The result is null when no row has this
        /// id, and the update methods below read its fields directly.
        /// </summary>
        public Reservation Details(Guid id)
        {
            var rez = _repository.Search().
                Include(e => e.ReservationClient).
                FirstOrDefault(e => e.Id == id);

            return rez;
        }

        public object ClientReservationsByStatus(Guid reservationClientId)
        {

            var reservations = _repository.Search().Where(r => r.ReservationClientId == reservationClientId);
            // Groups the client's reservations by Status and returns one entry per status with its
            // count. For example, statuses 0, 0 and 2 give {0, 2} and {2, 1}.
            var listByStatus = reservations.Select(r => new { r.Status }).GroupBy(r => r.Status).Select(r => new { status = r.FirstOrDefault().Status, count = r.Count() }).ToList();
            var total = _repository.GetReservationClientsTotals(reservationClientId);
            // The total is null when the repository returns no totals record for this client.
            return new { list = listByStatus, total = total?.Total };
        }

        public Reservation Create(CreateReservationModel reservationModel)
        {
            var client = reservationModel.ReservationClient;
            // When the client id is empty, the posted client is inserted with a new id. Otherwise
            // the stored client is loaded and only its Priority is taken from the model before it
            // is saved.
            if (reservationModel.ReservationClient.Id.IsNullOrEmpty())
            {
                client.Id = Guid.NewGuid();
                _repository.CreateReservationClient(client);
            }
            else
            {
                var clientDetail = _repository.SearchReservationClientbyId(client.Id);
                clientDetail.Priority = client.Priority;
                _repository.UpdateReservationClient(clientDetail);
            }
            var reservation = reservationModel.Reservation;
            // The reservation always gets a new id, the client's id and the current time, whatever
            // the model carried. Table links are written after the reservation so they point at
            // that id.
            reservation.Id = Guid.NewGuid();
            reservation.ReservationClientId = client.Id;
            reservation.CreatedDate = DateTime.Now;
            _repository.CreateReservation(reservation);
            _repository.CreateReservationTable(reservationModel.Reservation.Id, reservationModel.ReservationTableIds);

            return reservation;
        }

        public bool UpdateReservation(Guid id, CreateReservationModel reservationModel)
        {
            var rez = Details(id);
            var model = reservationModel.Reservation;
            model.Id = id;
            // The model takes the id parameter, and table assignments are written against that id.
            // CreatedDate, CreatedBy and Status are then copied from the stored record,
            // so this call cannot change them.
            _repository.CreateReservationTable(reservationModel.Reservation.Id, reservationModel.ReservationTableIds);
            model.CreatedDate = rez.CreatedDate;
            model.CreatedBy = rez.CreatedBy;
            model.Status = rez.Status;
            return _repository.UpdateReservation(model);
        }

        public bool UpdateReservationStatus(Reservation reservation)
        {
            return _repository.UpdateReservationStatus(reservation);
        }

        public Reservation Update(Guid id, Reservation reservation)
        {
            var rez = Details(id);
            var updateReservation = false;

            // Only Name is compared and copied. The repository Update runs only when the name
            // differs, and the stored entity is returned in both cases.
            if (rez.Name != reservation.Name)
            {
                rez.Name = reservation.Name;
                updateReservation = true;
            }

            if (updateReservation)
                _repository.Update(rez);

            return rez;
        }

        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }

    }
}
