/*
 * Describes one audited action: who did it (UserId), when, which entity type and id, and the
 * Action, with the per-field Audit rows under Audits. IsValid collects every failure and throws
 * them together, returning the instance when none occur.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities;

public class AuditEvent : IEntity
{
  public Guid Id { get; set; }
  public string UserId { get; set; }
  public User User { get; set; }
  public DateTime When { get; set; }
  public string Entity { get; set; }
  public Guid EntityId { get; set; }
  public AuditEventAction Action { get; set; }

  public IEnumerable<Audit> Audits { get; set; }

  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    if (Id.IsNullOrEmpty()) errors.Add("id", ValidationMessage.Required());
    if (UserId.IsNullOrEmpty()) errors.Add("userId", ValidationMessage.Required());
    // DateTime.MinValue is the default of an unset DateTime, so it is treated as missing.
    if (When == DateTime.MinValue) errors.Add("when", ValidationMessage.Required());
    if (EntityId.IsNullOrEmpty()) errors.Add("entityId", ValidationMessage.Required());
    // User and Audits are not validated here.
    if (Entity.IsNullOrEmpty()) errors.Add("entity", ValidationMessage.Required());
    if (Entity.IsLongerThan(255)) errors.Add("entity", ValidationMessage.LongerThan(255));
    if (errors.Any()) throw new DralazaPosValidationException(errors);

    return this;
  }
}
