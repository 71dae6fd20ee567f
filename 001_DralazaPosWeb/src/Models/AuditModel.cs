/*
 * Records one changed field of an audit event as an old and new value pair. It is validated with
 * the same required and 255-character rules as audit events, and one exception lists every failing
 * field.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models;

public class AuditModel : BaseModel
{
    public Guid Id { get; set; }
    public Guid AuditEventId { get; set; }
    public AuditEventModel AuditEvent { get; set; }
    public string Field { get; set; }
    public string OldValue { get; set; }
    public string NewValue { get; set; }

    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (AuditEventId.IsNullOrEmpty())
        {
            errors.Add("auditEventId", ValidationMessage.Required());
        }
        if (Field.IsNullOrEmpty())
        {
            errors.Add("field", ValidationMessage.Required());
        }

        if (Field.IsLongerThan(255))
        {
            errors.Add("field", ValidationMessage.LongerThan(255));
        }

        // OldValue has only a length rule and no required rule, while NewValue below must be
        // present.
        if (OldValue.IsLongerThan(255))
        {
            errors.Add("oldValue", ValidationMessage.LongerThan(255));
        }
        if (NewValue.IsNullOrEmpty())
        {
            errors.Add("newValue", ValidationMessage.Required());
        }
        if (NewValue.IsLongerThan(255))
        {
            errors.Add("newValue", ValidationMessage.LongerThan(255));
        }

        // The keys added above are camelCase strings such as "field" and "newValue", not the
        // PascalCase property names.
        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
