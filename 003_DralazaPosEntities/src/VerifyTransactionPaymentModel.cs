/*
 * Carries a transaction id string together with a payment type model.
 */
namespace Dralaza.Pos.Entities;

public class VerifyTransactionPaymentModel
{
    public string TransactionId { get; set; }

    public PaymentTypeModel PaymentTypeModel { get; set; }
}
