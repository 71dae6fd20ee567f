/*
 * Takes its fields from DocumentItem for a purchase line and rethrows base validation errors in a
 * new exception.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities;

public class VendorPurchaseItem : DocumentItem, IEntity
{
    /// <summary>
    /// Takes no close argument and always validates the base with close false; declared with new,
    /// it is used only by calls typed as VendorPurchaseItem.
    /// </summary>
    public new IEntity IsValid()
    {
        var errors = new Dictionary<string, string>();

        try
        {
            base.IsValid(close:false);
        }
        catch(DralazaPosValidationException e)
        {
            foreach (var errorsItem in e.Errors)
            {
                errors.Add(errorsItem.Key, errorsItem.Value);
            }
        }
        
        if (errors.Any())
        {
            throw new DralazaPosValidationException(errors);
        }

        return this;
    }
}
