/*
 * Describes a VAT level and validates that it has an Id and a Level that is not negative.
 */
namespace Dralaza.Pos.Entities;

public class Vat : IEntity
{
    public Guid Id { get; set; }

    public double Level { get; set; }

    public bool Deleted { get; set; }

    public IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (Id.IsNullOrEmpty())
        {
            errors.Add(nameof(Id), ValidationMessage.Required());
        }

        // Zero passes and only negatives fail; e.g. Level -5 adds a LessThan(0) error under Level.
        if (Level < 0)
        {
            errors.Add(nameof(Level), ValidationMessage.LessThan(0));
        }

        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }
        
        return this;
    }
}
