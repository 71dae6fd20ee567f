/*
 * Carries one PreselectedProductId Guid per row.
 */
namespace Dralaza.Pos.Entities;

public class DoNotPrintProductIdsModel
{
    public Guid PreselectedProductId { get; set; }
}
