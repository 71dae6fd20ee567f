/*
 * Report row per delivery client: contact details, order total and order count.
 */
namespace Dralaza.Pos.Entities;

public class DeliveryClientReportModel
{
   public Guid? Id { get; set; }
   public string Name { get; set; }
   public string Telephone { get; set; }
   public string Address { get; set; }
   public double? Total { get; set; }
   public int? OrdersTotal { get; set; }
}
