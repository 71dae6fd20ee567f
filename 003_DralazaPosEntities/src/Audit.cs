/*
 * Holds one changed field of an audit event, with its old and new text, linked to the parent
 * AuditEvent through AuditEventId. IsValid gathers every failed rule into one dictionary keyed by
 * field name and throws them as a single DralazaPosValidationException. When nothing fails it
 * returns the same instance, so callers can chain.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities;

public class Audit : IEntity
{
  public Guid Id { get; set; }
  public Guid AuditEventId { get; set; }
  public AuditEvent AuditEvent { get; set; }
  public string Field { get; set; }
  public string OldValue { get; set; }
  public string NewValue { get; set; }

  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    if (Id.IsNullOrEmpty()) errors.Add("id", ValidationMessage.Required());
    if (AuditEventId.IsNullOrEmpty()) errors.Add("auditEventId", ValidationMessage.Required());
    if (Field.IsNullOrEmpty()) errors.Add("field", ValidationMessage.Required());
    if (Field.IsLongerThan(255)) errors.Add("field", ValidationMessage.LongerThan(255));
    // OldValue has no presence check, so a change with no prior value still validates, while
    // NewValue must be present.
    if (OldValue.IsLongerThan(255)) errors.Add("oldValue", ValidationMessage.LongerThan(255));
    if (NewValue.IsNullOrEmpty()) errors.Add("newValue", ValidationMessage.Required());
    if (NewValue.IsLongerThan(255)) errors.Add("newValue", ValidationMessage.LongerThan(255));

    if (errors.Any()) throw new DralazaPosValidationException(errors);

    return this;
  }
}
