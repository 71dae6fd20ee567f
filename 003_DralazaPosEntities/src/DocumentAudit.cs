/*
 * Record of a removed document line, keyed by Id through [Key], with the document, both employees,
 * product, quantity, price, order date and deletion date.
 */
using System.ComponentModel.DataAnnotations;

namespace Dralaza.Pos.Entities;

public class DocumentAudit {
    [Key]
    public Guid Id { get; set; }
    public Guid DocumentId { get; set; }
    public int? Nr { get; set; }
    public Guid? DocumentEmployeeId { get; set; }
    public Guid DocumentEditEmployeeID { get; set; }
    public Guid ProductId { get; set; }
    public double Quantity { get; set; }
    public double Price { get; set; }
    public DateTime? OrderDate { get; set; }
    public DateTime DeletedDate { get; set; }
}
