/*
 * Reads and writes reservations, their clients and their table links against a PostgreSQL
 * database, using the context inherited from GenericRepository. Read methods build raw SQL and map
 * the rows into flat models without tracking. The four availability queries share one rule: a
 * table is taken when a reservation with Status 0 or 1 on the given day holds it, optionally
 * narrowed to reservations whose time window overlaps a requested time. Writes go through the
 * change tracker and report success as whether SaveChanges wrote any rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Z.EntityFramework.Plus;

namespace Dralaza.Pos.Data.Repositories
{
    public class ReservationRepository : GenericRepository<Reservation>, IReservationRepository
    {
        public ReservationRepository(PosDbContext context) : base(context)
        {

        }


        /// <summary>
        /// Returns one row per reservation and table pair for the calendar day of Date, because of
        /// the join through ReservationTables. The inner join drops reservations without a client,
        /// while the left joins keep reservations without tables as a single row with null table
        /// columns. Total is selected as null so the result still carries a Total column.
        /// </summary>
        public List<ReservationsListFlatModel> ReservatiosListRaw(DateTime Date)
        {
            // The day is matched from 00:00:00 to 23:59:59 inclusive, built from the date part
            // only, so any time of day in Date is ignored.
            var sql = "select  r.\"Id\", r.\"Name\", r.\"NumberPersons\", r.\"Date\", r.\"Status\", r.\"Description\", rc.\"Id\" as \"ReservationClientId\", rc.\"Priority\" as \"ReservationClientPriority\", rc.\"Name\" as \"ReservationClientName\", rc.\"Phone\" as \"ReservationClientPhone\", rc.\"Email\" as \"ReservationClientEmail\", rc.\"AdditionalInfo\" as \"ReservationClientAdditionalInfo\", t.\"Id\" as \"TableId\", t.\"Name\" as \"TableName\", t.\"Letter\" as \"TableLetter\", t.\"Number\" as \"TableNumber\",null as \"Total\" from \"Reservations\" as r inner join \"ReservationClients\" as rc on rc.\"Id\"=r.\"ReservationClientId\" left join \"ReservationTables\" as rt on rt.\"ReservationId\"=r.\"Id\" left join \"Tables\" as t on t.\"Id\"=rt.\"TableId\" where r.\"Date\">='" + Date.ToString("yyyy-MM-dd") + " 00:00:00' and r.\"Date\"<='" + Date.ToString("yyyy-MM-dd") + " 23:59:59'";
            return Context.ReservationsListFlatModel.FromSqlRaw(sql).AsNoTracking().ToList();
        }
        /// <summary>
        /// Folds the flat rows from ReservatiosListRaw back into one entry per reservation, keyed
        /// on every reservation and client column, and orders the result by reservation date.
        /// </summary>
        public List<ReservationsList> ReservationsList(DateTime Date)
        {
            var result = ReservatiosListRaw(Date);
            return result.GroupBy(m => new { m.Id, m.Name, m.NumberPersons, m.Date, m.Status, m.Description, m.ReservationClientId, m.ReservationClientName, m.ReservationClientPhone, m.ReservationClientEmail, m.ReservationClientAdditionalInfo, m.ReservationClientPriority }).Select(gso => new ReservationsList
            {
                Id = gso.Key.Id,
                Name = gso.Key.Name,
                NumberPersons = gso.Key.NumberPersons,
                Date = gso.Key.Date,
                Status = gso.Key.Status,
                StatusName = gso.Key.Status == 1 ? "Ka ardhur" : gso.Key.Status == 2 ? "Nuk ka ardhur" : "Hapur",
                Description = gso.Key.Description,
                ReservationClientId = gso.Key.ReservationClientId,
                ReservationClientName = gso.Key.ReservationClientName,
                ReservationClientPhone = gso.Key.ReservationClientPhone,
                ReservationClientEmail = gso.Key.ReservationClientEmail,
                ReservationClientAdditionalInfo = gso.Key.ReservationClientAdditionalInfo,
                ReservationClientPriority = gso.Key.ReservationClientPriority,
                Tables = gso.Select(t => new ReservationTablesList
                {
                    TableId = t.TableId,
                    TableLetter = t.TableLetter,
                    TableName = t.TableName,
                    TableNumber = t.TableNumber
                }).ToList(),

                TableNames = string.Join(", ", gso.Select(obj => obj.TableLetter + obj.TableNumber + " " + obj.TableName)),

            }).OrderBy(e => e.Date).ToList();
        }

        /// <summary>
        /// Counts, for each non-deleted table plan, its non-deleted tables that no blocking
        /// reservation holds on Date. Time is either the literal text "null" or a time of day.
        /// </summary>
        public List<ReservationTablePlans> GetTablePlansReservations(DateTime Date, string Time)
        {
            string whereRes = "";
            object[] parameters = Array.Empty<object>();
            // The text "null" means no time was chosen, so every Status 0 or 1 reservation that
            // day blocks its tables and no SQL parameter is passed.
            if (Time == "null")
            {
                whereRes = "((r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00'))";
            }
            else
            {
                // ReservationDuration comes from the configuration rows joined in the subquery.
                // With Time "19:00" and a duration of 2, the window is 19:00 to 21:00. A
                // reservation at 20:30 overlaps it, but one at 21:00 does not, because OVERLAPS
                // treats each period as start inclusive and end exclusive.
                whereRes = " r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00' and (r.\"Date\", (r.\"Date\" + interval '1 hour' * p.\"ReservationDuration\")) overlaps({0}::timestamp, ({0}::timestamp + interval '1 hour' * p.\"ReservationDuration\"))";
                // Fills the {0} placeholder that FromSqlRaw binds as a parameter. It is the date
                // and time text, which the SQL casts to timestamp.
                parameters = new object[] { Date.ToString("yyyy-MM-dd") + " " + Time };
            }
            // The correlated subquery counts, per plan, the tables whose Id is absent from the
            // blocking reservations' table links.
            var sql = "select tp.\"Id\" as \"TablePlanId\", tp.\"Name\" as \"TablePlanName\", tp.\"AutoOrder\", (select count(*) from \"Tables\" as t    where t.\"TablePlanId\"=tp.\"Id\"    and t.\"Deleted\" = false    and t.\"Id\" not in (select rt.\"TableId\"                          from \"ReservationTables\" as rt                          inner join \"Reservations\" as r on r.\"Id\"=rt.\"ReservationId\"                          left join \"PosConfiguations\" as p on p.\"Id\" is not null                          where rt.\"TableId\"=t.\"Id\" and (r.\"Status\"=0 or r.\"Status\"=1) and " + whereRes + ")) as \"FreeTablesNumber\" from \"TablePlans\" as tp where tp.\"Deleted\"=false group by tp.\"Id\"";
            return Context.ReservationTablePlans.FromSqlRaw(sql, parameters).AsNoTracking().ToList();
        }

        /// <summary>
        /// Lists the free non-deleted tables, using the same availability rule as
        /// GetTablePlansReservations. A null TablePlanId searches every plan, and otherwise only
        /// that plan is searched.
        /// </summary>
        public List<ReservationTablesList> GetFilteredReservationTables(Guid? TablePlanId, DateTime Date, string Time)
        {

            string whereRes = "";
            object[] parameters = Array.Empty<object>();
            if (Time == "null")
            {
                whereRes = "((r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00'))";
            }
            else
            {
                whereRes = " r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00' and (r.\"Date\", (r.\"Date\" + interval '1 hour' * p.\"ReservationDuration\")) overlaps({0}::timestamp, ({0}::timestamp + interval '1 hour' * p.\"ReservationDuration\"))";
                parameters = new object[] { Date.ToString("yyyy-MM-dd") + " " + Time };
            }
            string sql = "";
            if (TablePlanId == null)
            {
                // ReservationTimes is selected as null, since these tables are free by
                // construction.
                sql = "select t.\"Id\" as \"TableId\", t.\"Name\" as \"TableName\", t.\"Number\" as \"TableNumber\", t.\"Letter\" as \"TableLetter\", t.\"Status\" as \"TableStatus\", t.\"TableX\", t.\"TableY\", t.\"Width\", t.\"Height\", null as \"ReservationTimes\" from \"Tables\" as t where t.\"Deleted\"=false and t.\"Id\" not in (select rt.\"TableId\"                          from \"ReservationTables\" as rt                          inner join \"Reservations\" as r on r.\"Id\"=rt.\"ReservationId\"                          left join \"PosConfiguations\" as p on p.\"Id\" is not null                          where rt.\"TableId\"=t.\"Id\" and (r.\"Status\"=0 or r.\"Status\"=1) and " + whereRes + ")";
            }
            else
            {
                sql = "select t.\"Id\" as \"TableId\", t.\"Name\" as \"TableName\", t.\"Number\" as \"TableNumber\", t.\"Letter\" as \"TableLetter\", t.\"Status\" as \"TableStatus\", t.\"TableX\", t.\"TableY\", t.\"Width\", t.\"Height\", null as \"ReservationTimes\" from \"Tables\" as t where t.\"Deleted\"=false and t.\"TablePlanId\" = '" + TablePlanId + "' and t.\"Id\" not in (select rt.\"TableId\"                          from \"ReservationTables\" as rt                          inner join \"Reservations\" as r on r.\"Id\"=rt.\"ReservationId\"                          left join \"PosConfiguations\" as p on p.\"Id\" is not null                          where rt.\"TableId\"=t.\"Id\" and (r.\"Status\"=0 or r.\"Status\"=1) and " + whereRes + ")";
            }

            return Context.ReservationTablesList.FromSqlRaw(sql, parameters).AsNoTracking().ToList();
        }
        /// <summary>
        /// Unlike GetFilteredReservationTables, this returns every non-deleted table of the plan,
        /// including reserved ones.
        /// </summary>
        public List<ReservationTablesList> GetReservationTables(Guid TablePlanId, DateTime Date, string Time)
        {

            string whereRes = "";
            object[] parameters = Array.Empty<object>();
            if (Time == "null")
            {
                whereRes = "((r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00'))";
            }
            else
            {
                whereRes = " r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00' and (r.\"Date\", (r.\"Date\" + interval '1 hour' * p.\"ReservationDuration\")) overlaps({0}::timestamp, ({0}::timestamp + interval '1 hour' * p.\"ReservationDuration\"))";
                parameters = new object[] { Date.ToString("yyyy-MM-dd") + " " + Time };
            }
            // For each table, ReservationTimes joins the HH24:MI start times of its blocking
            // reservations with ", ", for example "18:00, 20:30". It is null when no reservation
            // blocks the table, because string_agg over no rows yields null.
            string sql = "select t.\"Id\" as \"TableId\", t.\"Name\" as \"TableName\", t.\"Number\" as \"TableNumber\", t.\"Letter\" as \"TableLetter\",t.\"TableX\", t.\"TableY\", t.\"Width\", t.\"Height\", t.\"Status\" as \"TableStatus\", (select string_agg(TO_CHAR(r.\"Date\", 'HH24:MI'), ', ')  from \"ReservationTables\" as rt  inner join \"Reservations\" as r on r.\"Id\"=rt.\"ReservationId\"  left join \"PosConfiguations\" as p on p.\"Id\" is not null  where rt.\"TableId\"=t.\"Id\" and (r.\"Status\"=0 or r.\"Status\"=1)  and " + whereRes + ") AS \"ReservationTimes\" from \"Tables\" as t where t.\"Deleted\"=false and t.\"TablePlanId\" = '" + TablePlanId + "'";
            return Context.ReservationTablesList.FromSqlRaw(sql, parameters).AsNoTracking().ToList();
        }

        /// <summary>
        /// Returns how many non-deleted tables across all plans are free under the shared
        /// availability rule.
        /// </summary>
        public int GetFreeReservationTables(DateTime Date, string Time)
        {
            string whereRes = "";
            object[] parameters = Array.Empty<object>();
            if (Time == "null")
            {
                whereRes = "((r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00'))";
            }
            else
            {
                whereRes = " r.\"Date\" <= '" + Date.ToString("yyyy-MM-dd") + " 23:59:59' and r.\"Date\" >= '" + Date.ToString("yyyy-MM-dd") + " 00:00:00' and (r.\"Date\", (r.\"Date\" + interval '1 hour' * p.\"ReservationDuration\")) overlaps({0}::timestamp, ({0}::timestamp + interval '1 hour' * p.\"ReservationDuration\"))";
                parameters = new object[] { Date.ToString("yyyy-MM-dd") + " " + Time };
            }
            // Here the configuration table is joined in the outer query, and the subquery reads
            // ReservationDuration from that outer row.
            var sql = "select t.* from \"Tables\" as t left join \"PosConfiguations\" as p on p.\"Id\" is not null where t.\"Deleted\" = false and t.\"Id\" not in (select \"TableId\" from \"ReservationTables\" as rt inner join \"Reservations\" as r on r.\"Id\" = rt.\"ReservationId\" where (r.\"Status\"=0 or r.\"Status\"=1) and " + whereRes + ")";
            // The matching rows are loaded and then counted in memory, not counted in SQL.
            return Context.Tables.FromSqlRaw(sql, parameters).AsNoTracking().ToList().Count();
        }

        public List<ReservationClient> SearchClients()
        {
            // Loads every client, tracked by the context.
            return Context.ReservationClients.ToList();
        }

        public Reservation CreateReservation(Reservation reservation)
        {
            Context.Reservations.Add(reservation);
            // On a failed save the caller receives a new, empty Reservation instead of null, so
            // success must be checked on its fields.
            return Context.SaveChanges() > 0 ? reservation : new Reservation();
        }

        public bool UpdateReservation(Reservation reservation)
        {
            // Update marks every property of the reservation as modified, so the whole row is
            // written.
            Context.Reservations.Update(reservation);
            return Context.SaveChanges() > 0;
        }

        public ReservationClient SearchReservationClientbyId(Guid Id)
        {
            return Context.ReservationClients.Where(e => e.Id == Id).FirstOrDefault();
        }

        /// <summary>
        /// Sums SubTotal plus VatAmount over the documents of all of the client's reservations.
        /// Documents are left joined, so reservations without documents add nothing. A client with
        /// no reservations yields no row, and the method then returns null.
        /// </summary>
        public TotalModel GetReservationClientsTotals(Guid Id)
        {
            string sql = "select SUM(d.\"SubTotal\" + d.\"VatAmount\") as \"Total\" from \"ReservationClients\" as rc inner join \"Reservations\" as r on r.\"ReservationClientId\"=rc.\"Id\" left join \"Documents\" as d on d.\"ReservationId\"=r.\"Id\" where rc.\"Id\"='" + Id + "' group by rc.\"Id\" ";
            return Context.TotalModels.FromSqlRaw(sql).FirstOrDefault();
        }

        public bool CreateReservationClient(ReservationClient reservationClient)
        {
            Context.ReservationClients.Add(reservationClient);
            return Context.SaveChanges() > 0;
        }

        public bool UpdateReservationClient(ReservationClient reservationClient)
        {
            Context.ReservationClients.Update(reservationClient);
            return Context.SaveChanges() > 0;
        }

        /// <summary>
        /// Replaces a reservation's table links with the given table ids. The old links are deleted
        /// at once by raw SQL, before any new link is parsed or saved.
        /// </summary>
        public bool CreateReservationTable(Guid reservationId, string[] reservationTableIds)
        {
            DeleteReservationTables(reservationId);
            var reservationTables = new List<ReservationTable>();
            // Guid.Parse throws on text that is not a GUID, and by then the old links are already
            // deleted.
            for (int i = 0; i < reservationTableIds.Length; i++)
            {
                reservationTables.Add(new ReservationTable()
                {
                    Id = Guid.NewGuid(),
                    ReservationId = reservationId,
                    TableId = Guid.Parse(reservationTableIds[i])
                });
            }
            Context.ReservationTables.AddRange(reservationTables);
            // An empty id array leaves the reservation with no tables and returns false, since
            // nothing is added.
            return Context.SaveChanges() > 0;
        }

        private void DeleteReservationTables(Guid reservationId)
        {
            var sql = "delete from \"ReservationTables\" where \"ReservationId\"='" + reservationId + "'";
            Context.Database.ExecuteSqlRaw(sql);
        }

        /// <summary>
        /// Behaves exactly like UpdateReservation and writes every column of the reservation, not
        /// just Status.
        /// </summary>
        public bool UpdateReservationStatus(Reservation reservation)
        {
            Context.Reservations.Update(reservation);
            return Context.SaveChanges() > 0;
        }

        public void DeleteClient(Guid Id)
        {
            // An unknown Id does nothing and raises no error.
            var client = Context.ReservationClients.Where(c => c.Id == Id).FirstOrDefault();
            if (client != null)
            {
                Context.ReservationClients.Remove(client);
                Context.SaveChanges();
            }
        }
    }
}
