/*
 * Converts payments between the Payment entity and the PaymentModel used by the web layer, in both
 * directions, by copying properties one by one. The collection overloads send each element through
 * the matching single-item overload. They build the result with ToList, so all mapping happens
 * when the call is made rather than on later enumeration. Only the model-to-entity direction
 * guards against null input, raising DralazaPosBadRequestException.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Dralaza.Pos.Framework.Exceptions;

namespace Dralaza.Pos.Web.Models.Mappers
{
    public class PaymentMapper
    {
        /// <summary>
        /// The lambda makes the compiler pick the entity-to-model overload. ToList runs every
        /// mapping at once, and a null sequence fails inside Select with ArgumentNullException.
        /// </summary>
        public static IEnumerable<PaymentModel> Map(IEnumerable<Payment> payments)
        {
            return payments.Select(e => Map(e)).ToList();
        }

        /// <summary>
        /// The method group Map binds to the PaymentModel-to-Payment overload, so a single null
        /// element raises the bad-request exception and no partial list is returned.
        /// </summary>
        public static IEnumerable<Payment> Map(IEnumerable<PaymentModel> models)
        {
            return models.Select(Map).ToList();
        }

        /// <summary>
        /// There is no null guard here, so callers must pass a non-null entity; SubTotal, VatAmount
        /// and Total are copied as stored, with no recalculation.
        /// </summary>
        public static PaymentModel Map(Payment payment)
        {
            var model = new PaymentModel
            {
                Id = payment.Id,
                Date = payment.Date,
                Number = payment.Number,
                Code = payment.Code,
                Description = payment.Description,
                Status = payment.Status,
                PaymentType = payment.PaymentType,
                PaymentMethod = payment.PaymentMethod,
                DocumentId = payment.DocumentId,
                SubTotal = payment.SubTotal,
                VatAmount = payment.VatAmount,
                Total = payment.Total,
                EmployeeId = payment.EmployeeId,
                TableId = payment.TableId,
                BankId = payment.BankId,
                RegularInvoice = payment.RegularInvoice,
                NoVat = payment.NoVat,
                FreePaymentApprovedBy = payment.FreePaymentApprovedBy
            };
            return model;
        }

        public static Payment Map(PaymentModel model)
        {
            // A null model is treated as a body that failed to deserialize and is reported as a
            // bad request, instead of failing later with a null reference.
            if (model == null) throw new DralazaPosBadRequestException("Model could not be deserialized");
            var payment = new Payment
            {
                Id = model.Id,
                Date = model.Date,
                Number = model.Number,
                Code = model.Code,
                Description = model.Description,
                Status = model.Status,
                PaymentType = model.PaymentType,
                PaymentMethod = model.PaymentMethod,
                DocumentId = model.DocumentId,
                SubTotal = model.SubTotal,
                VatAmount = model.VatAmount,
                EmployeeId = model.EmployeeId,
                TableId = model.TableId,
                BankId = model.BankId,
                RegularInvoice = model.RegularInvoice,
                NoVat = model.NoVat,
                FreePaymentApprovedBy = model.FreePaymentApprovedBy
            };
            return payment;
        }
    }
}
