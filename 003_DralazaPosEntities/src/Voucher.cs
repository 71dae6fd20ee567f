/*
 * Describes a named voucher with a value and an active flag, and validates its Id and Name.
 */
namespace Dralaza.Pos.Entities;

public class Voucher : IEntity
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public double Value { get; set; }

    public bool Active { get; set; }
    
    /// <summary>
    /// Errors use the lower-case keys "id" and "name"; Name must be non-empty and at most 255
    /// characters, while Value is not checked, so zero or negative values pass.
    /// </summary>
    public IEntity IsValid(bool close = false)
    {
        var errors = new Dictionary<string, string>();

        if (Id.IsNullOrEmpty())
        {
            errors.Add("id", ValidationMessage.Required());
        }

        if (Name.IsNullOrEmpty())
        {
            errors.Add("name", ValidationMessage.Required());
        }
        
        if (Name.IsLongerThan(255))
        {
            errors.Add("name", ValidationMessage.LongerThan(255));
        }
        
        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
