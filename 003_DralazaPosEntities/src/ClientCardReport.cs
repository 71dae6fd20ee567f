/*
 * Report row for a client-card order, with totals, discount percentage and payment method.
 */
namespace Dralaza.Pos.Entities;

public class ClientCardReport
{
   public Guid? Id { get; set; }
   public string Code { get; set; }
   public double? Total { get; set; }
   public DateTime? Date { get; set; }
   public string ClientName { get; set; }
   public string ClientCode { get; set; }
   public string CardNumber { get; set; }
   public int? TotalOrders { get; set; }
   public double? Discount { get; set; }
   public double? SubTotal { get; set; }
   public double? VatAmount { get; set; }
   public string PaymentMethod { get; set; }
   /// <summary>
   /// Reverses a percentage discount, so Total 90 with Discount 10 gives 90 / (1 - 0.1) = 100. It
   /// returns 0 when either value is null.
   /// </summary>
   public double TotalWithoutDiscount { get {
        if (this.Total.HasValue && this.Discount.HasValue) {
            return this.Total.Value / (1 - this.Discount.Value / 100);
        }
      return 0;
   }}
}
