/*
 * Exposes payment operations over HTTP under api/sales/payments, each action passing its route and
 * body values to the injected IPaymentService. Read actions map the returned entities to
 * PaymentModel through PaymentMapper. Update maps the incoming model to an entity first, then maps
 * the result back. Every action needs a signed-in user who also meets the read, write or delete
 * policy its attribute names.
 */
namespace Dralaza.Pos.Web.Controllers;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models.Mappers;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Entities;

/// <summary>
/// The class-level Authorize and each action's policy both apply, so a caller must be signed in and
/// meet the named policy.
/// </summary>
[Route("api/sales/payments")]
[Authorize]
public class PaymentsController : Controller
{
    readonly IPaymentService _service;

    public PaymentsController(IPaymentService service)
    {
        _service = service;
    }

    /// <summary>
    /// Returns every payment the service finds for one document; SearchByOrderId below returns a
    /// single model for the same kind of key.
    /// </summary>
    [HttpGet("order/{documentId}")]
    [Authorize(Policy = "payments.read")]
    public IEnumerable<PaymentModel> Search([FromRoute] Guid documentId) => PaymentMapper.Map(_service.Search(documentId));

    [HttpGet("{id}")]
    [Authorize(Policy = "payments.read")]
    public PaymentModel Details([FromRoute] Guid id) => PaymentMapper.Map(_service.Details(id));

    [HttpGet("getByOrderId/{documentId}")]
    [Authorize(Policy = "payments.read")]
    public PaymentModel SearchByOrderId([FromRoute] Guid documentId) => PaymentMapper.Map(_service.SearchByOrderId(documentId));

    [HttpPut("{id}")]
    [Authorize(Policy = "payments.write")]
    public PaymentModel Update([FromRoute] Guid id, [FromBody] PaymentModel model)
    {
        model.IsValid(false);
        return PaymentMapper.Map(_service.Update(id, PaymentMapper.Map(model)));
    }

    [HttpPut("updateFiscalPayment/{documentId}")]
    [Authorize(Policy = "payments.write")]
    public PaymentModel UpdateUpdateFiscalPayment([FromRoute] Guid documentId) => PaymentMapper.Map(_service.UpdateFiscalPayment(documentId));

    [HttpPut("{id}/close")]
    [Authorize(Policy = "payments.write")]
    public PaymentModel Close([FromRoute] Guid id) => PaymentMapper.Map(_service.Close(id));

    /// <summary>
    /// Unlike Update, this binds the Payment entity straight from the body with no mapping and
    /// returns the service's bool as is.
    /// </summary>
    [HttpPut("update/regular/{invoiceClientId}/{invoiceNo}")]
    [Authorize(Policy = "payments.write")]
    public bool UpdatePaymentRegular([FromBody] Payment payment, [FromRoute] Guid invoiceClientId, [FromRoute] int? invoiceNo) => _service.UpdatePayment(payment, invoiceClientId, invoiceNo);

    [HttpDelete("{id}")]
    [Authorize(Policy = "payments.delete")]
    public void Delete([FromRoute] Guid id) => _service.Delete(id);

    /// <summary>
    /// Route values bind by name, so the {noVat} and {invoiceNo} segments can sit in a different
    /// order from the parameters.
    /// </summary>
    [HttpPut("update/regular/multiple/{invoiceClientId}/{noVat}/{invoiceNo}")]
    [Authorize(Policy = "payments.write")]
    public void UpdatePaymentRegular([FromBody] List<Guid> salesOrderIds, [FromRoute] Guid invoiceClientId, [FromRoute] int? invoiceNo, [FromRoute] bool noVat)
        => _service.UpdatePayments(salesOrderIds, invoiceClientId, noVat, invoiceNo);

    /// <summary>
    /// A required route segment cannot be empty, so a caller with no transaction id sends the text
    /// null, which becomes a real null before the service call.
    /// </summary>
    [HttpPut("online/payment/{salesOrderId}/{paymentMethod}/{bankId}/{spotId}/{paymentTypeModel}/{transactionId}/{paymentTypeModelPrevious}/change")]
    [Authorize(Policy = "payments.write")]
    public object ChangeOnlinePayment([FromRoute] Guid salesOrderId, int paymentMethod, Guid? bankId, string spotId, PaymentTypeModel paymentTypeModel, PaymentTypeModel paymentTypeModelPrevious, string transactionId) =>
        _service.ChangeOnlinePayment(salesOrderId, paymentMethod, bankId, spotId, paymentTypeModel, paymentTypeModelPrevious, transactionId == "null" ? null : transactionId);
}
