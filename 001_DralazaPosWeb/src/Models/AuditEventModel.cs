/*
 * Describes one audited action by a user on an entity, holding its per-field Audits, and checks
 * its own required fields before use. IsValid gathers every failed rule into one dictionary and
 * throws a single DralazaPosValidationException, so a caller learns of all bad fields together
 * rather than one at a time.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models;

public class AuditEventModel : BaseModel
{
    public Guid Id { get; set; }
    public string UserId { get; set; }
    public UserModel User { get; set; }
    public DateTime When { get; set; }
    public string Entity { get; set; }
    public Guid EntityId { get; set; }
    public AuditEventAction Action { get; set; }

    public IEnumerable<AuditModel> Audits { get; set; }

    /// <summary>
    /// The close flag plays no part here, and on success the instance itself is returned so the
    /// call can be chained.
    /// </summary>
    public override BaseModel IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (UserId.IsNullOrEmpty())
        {
            errors.Add("userId", ValidationMessage.Required());
        }

        // An unset When holds default(DateTime), which is 0001-01-01 00:00:00, so that value
        // counts as missing.
        if (When == default(DateTime))
        {
            errors.Add("when", ValidationMessage.Required());
        }

        if (EntityId.IsNullOrEmpty())
        {
            errors.Add("entityId", ValidationMessage.Required());
        }

        if (Entity.IsNullOrEmpty())
        {
            errors.Add("entity", ValidationMessage.Required());
        }

        if (Entity.IsLongerThan(255))
        {
            errors.Add("entity", ValidationMessage.LongerThan(255));
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        return this;
    }
}
