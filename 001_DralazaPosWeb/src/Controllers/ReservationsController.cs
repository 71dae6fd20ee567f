/*
 * Exposes reservation, table-availability and reservation-client operations under
 * api/reservations, each action handing its route or body values to the injected
 * IReservationService and returning that service's result as the response. The controller holds no
 * state beyond that service. Counting, search and table queries are GETs keyed by date and time
 * segments; client and reservation records use POST, PUT and DELETE.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Web.Controllers;

/// <summary>
/// The class-level Authorize means every action needs an authenticated caller; none of these
/// actions adds a policy.
/// </summary>
[Route("api/reservations")]
[Authorize]
public class ReservationsController : Controller
{
    private readonly IReservationService _service;

    public ReservationsController(IReservationService service)
    {
        _service = service;
    }

    /// <summary>
    /// Route-value matching ignores case, so the {date} segment still binds to the capitalised Date
    /// parameter.
    /// </summary>
    [HttpGet("fetch/{date}")]
    public List<ReservationsList> Search([FromRoute] DateTime Date) => _service.Search(Date);

    [HttpGet("today")]
    public int NumberOpenReservations() => _service.NumberOpenReservations();

    /// <summary>
    /// date and time have no binding attribute and are bound by name from the {date} and {time}
    /// segments; time reaches the service as a raw string with no parsing here.
    /// </summary>
    [HttpGet("tables/{tablePlanId}/{date}/{time}")]
    public List<ReservationTablesList> GetReservationTables(
        [FromRoute] Guid tablePlanId, DateTime date, string time
    )
        => _service.GetReservationTables(tablePlanId, date, time);

    /// <summary>
    /// tablePlanId is a nullable Guid here, so a segment that fails to parse as a Guid leaves it
    /// null for the service to handle rather than supplying Guid.Empty.
    /// </summary>
    [HttpGet("tables/filtered/{tablePlanId}/{date}/{time}")]
    public List<ReservationTablesList> GetFilteredReservationTables(
        [FromRoute] Guid? tablePlanId, DateTime date, string time
    )
        => _service.GetFilteredReservationTables(tablePlanId, date, time);

    [HttpGet("table/plans/{date}/{time}")]
    public List<ReservationTablePlans> GetTablePlansReservations(
        [FromRoute] DateTime date, string time
    )
        => _service.GetTablePlansReservations(date, time);

    [HttpGet("tables/free/{date}/{time}")]
    public int GetFreeReservationTables([FromRoute] DateTime date, string time)
        => _service.GetFreeReservationTables(date, time);

    //CLIENTS
    [HttpGet("clients")]
    public List<ReservationClient> SearchClients() => _service.SearchClients();

    [HttpGet("clients/{Id}")]
    public ReservationClient ReservationClientDetails([FromRoute] Guid Id)
        => _service.ReservationClientDetails(Id);

    [HttpPost("clients")]
    public bool SaveClient([FromBody] ReservationClient reservationClient)
        => _service.SaveClient(reservationClient);

    /// <summary>
    /// Delegates to the same SaveClient method used by the POST above, passing only the body.
    /// </summary>
    [HttpPut("clients/{Id}")]
    public bool UpdateClient([FromRoute] Guid Id, [FromBody] ReservationClient reservationClient)
        => _service.SaveClient(reservationClient);

    /// <summary>
    /// Overloads the name of the parameterless GET action above; attribute routes, not method
    /// names, pick the action, so the two don't clash.
    /// </summary>
    [HttpDelete("clients/{Id}")]
    public void SearchClients([FromRoute] Guid Id) => _service.DeleteClients(Id);

    /// <summary>
    /// Returns object, so whatever shape the service produces is serialized as-is.
    /// </summary>
    [HttpGet("clients/status/{reservationClientId}")]
    public object SearchClientsStatus([FromRoute] Guid reservationClientId)
        => _service.ClientReservationsByStatus(reservationClientId);

    [HttpPut("update/status")]
    public bool UpdateStatus([FromBody] Reservation model)
        => _service.UpdateReservationStatus(model);

    //RESERVATIONS
    [HttpGet("{id}")]
    public Reservation Details([FromRoute] Guid id) => _service.Details(id);

    [HttpPost]
    public Reservation Create([FromBody] CreateReservationModel model) => _service.Create(model);

    [HttpPut("{id}")]
    public bool Update([FromRoute] Guid id, [FromBody] CreateReservationModel model)
        => _service.UpdateReservation(id, model);

    /// <summary>
    /// A void action yields an empty successful response whatever the service does internally.
    /// </summary>
    [HttpDelete("{id}")]
    public void Delete([FromRoute] Guid id) => _service.Delete(id);
}
