/*
 * Describes a table plan and validates it, collecting every failure into one
 * DralazaPosValidationException.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities;

public class TablePlan : IActivatableEntity
{
    public Guid Id { get; set; }
    
    public string? Name { get; set; }

    public bool AutoOrder { get; set; }

    public bool DefaultPlan { get; set; }

    public bool Active { get; set; }

    public bool Deleted { get; set; }

    public int? Order { get; set; }

    public IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (Id.IsNullOrEmpty())
        {
            errors.Add(nameof(Id), ValidationMessage.Required());
        }

        // Name is checked only when close is true, so with close false only Id must be set; when
        // closing, Name must be non-empty and at most 255 characters.
        if (close)
        {
            if (Name.IsNullOrEmpty())
            {
                errors.Add(nameof(Name), ValidationMessage.Required());
            }

            if (Name.IsLongerThan(255))
            {
                errors.Add(nameof(Name), ValidationMessage.LongerThan(255));
            }
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
