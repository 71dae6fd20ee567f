/*
 * Describes a vendor with its contact details and tax identifiers and validates it, gathering
 * every failed field into one DralazaPosValidationException. Error keys are camel-case strings
 * instead of nameof values, so callers see keys such as "fiscalNumber".
 */
namespace Dralaza.Pos.Entities;

public class Vendor : IEntity
{
    public Guid Id { get; set; }
    
    public string? Name { get; set; }

    public string? BusinessNumber { get; set; }
    
    public string? FiscalNumber { get; set; }
    
    public string? VatNumber { get; set; }
    
    public string? Email { get; set; }
    
    public string? Website { get; set; }
    
    public string? Address { get; set; }
    
    public string? ContactPerson { get; set; }
    
    public string? Telephone { get; set; }
    
    public bool Active { get; set; }

    public bool Deleted { get; set; }

    /// <summary>
    /// Only Id, Name and FiscalNumber are required; BusinessNumber, Telephone, Address, Website,
    /// Email and ContactPerson are only limited to 255 characters, and VatNumber is not checked at
    /// all.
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

        if (FiscalNumber.IsLongerThan(255))
        {
            errors.Add("fiscalNumber", ValidationMessage.LongerThan(255));
        }
        
        if (FiscalNumber.IsNullOrEmpty())
        {
            errors.Add("fiscalNumber", ValidationMessage.Required());
        }
        
        if (BusinessNumber.IsLongerThan(255))
        {
            errors.Add("businessNumber", ValidationMessage.LongerThan(255));
        }
        
        if (Telephone.IsLongerThan(255))
        {
            errors.Add("telephone", ValidationMessage.LongerThan(255));
        }

        if (Address.IsLongerThan(255))
        {
            errors.Add("address", ValidationMessage.LongerThan(255));
        }

        if (Website.IsLongerThan(255))
        {
            errors.Add("website", ValidationMessage.LongerThan(255));
        }

        if (Email.IsLongerThan(255))
        {
            errors.Add("email", ValidationMessage.LongerThan(255));
        }
        
        if (ContactPerson.IsLongerThan(255))
        {
            errors.Add("contactPerson", ValidationMessage.LongerThan(255));
        }
        
        // Every check runs before anything is thrown, so one call reports all failing fields, and
        // a valid vendor is returned unchanged.
        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
