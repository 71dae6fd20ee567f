/*
 * Handles payments for documents held in a repository. Create stores a payment as a draft with the
 * next sequential number and a DRAFT- code. Close turns a draft into a closed payment with a P-
 * code and the true validation flag, and it refuses anything that is not a draft. Update copies
 * changed fields onto the stored payment and reloads the employee from the employee service when
 * it changes. The bulk and online-payment operations are handed straight to the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
	public class PaymentService : IPaymentService
	{
		private readonly IPaymentRepository _repository;
		private readonly IProductService _productService;
		private readonly IEmployeeService _employeeService;
		private readonly PosConfig _posConfig;
		public PaymentService(IPaymentRepository repository, IProductService productService, IEmployeeService employeeService, PosConfig posConfig)
		{
			this._repository = repository;
			this._productService = productService;
			this._employeeService = employeeService;
			this._posConfig = posConfig;
		}

		public IEnumerable<Payment> Search(Guid documentId)
		{
			// An empty documentId means no filter, so every payment is returned.
			return documentId.IsNullOrEmpty() ? this._repository.Search() : this._repository.Search().Where(e => e.DocumentId == documentId);
		}

		public Payment Details(Guid id)
		{
			return this._repository.Details(id);
		}

		public Payment SearchByOrderId(Guid documentId)
		{
			// Returns the first payment of the document, or null when it has none.
			return this._repository.Search().FirstOrDefault(e => e.DocumentId == documentId);
		}

		public Payment Create(Payment payment)
		{
			payment.Id = Guid.NewGuid();
			// The number is taken from the existing maximum before the row is written, and Close
			// later reuses it in the closed code. For example, with a highest number of 41 the
			// draft gets 42 and the code DRAFT-42.
			var number = this.Number();
			payment.Code = $"DRAFT-{number}";
			payment.Number = number;
			payment.Status = DocumentStatus.Draft;
			// Date uses the server's local clock, not UTC.
			payment.Date = DateTime.Now;

			payment.IsValid(false);

			return this._repository.Create(payment);
		}

		public Payment Close(Guid id)
		{
			var payment = this._repository.Details(id);
			// Only drafts can be closed, so a second Close on the same payment throws.
			if (payment.Status != DocumentStatus.Draft)
			{
				throw new DralazaPosBadRequestException("This payment can not be updated anymore.");
			}
			payment.Code = $"P-{payment.Number}";
			payment.Status = DocumentStatus.Closed;

			// Validation here passes true, where Create and Update pass false.
			payment.IsValid(true);

			return this._repository.Update(payment);
		}

		/// <summary>
		/// The next number is one more than the highest number held by any payment, draft or closed.
		/// </summary>
		private int Number()
		{
			// Casting to int? lets Max return null on an empty set instead of throwing, and the ??
			// turns that into 0. With numbers 3 and 7 stored, this yields 7 and the method returns
			// 8.
			var number = this._repository.Search().Select(e => (int?)e.Number).Max() ?? 0;
			// With no payments this gives 1, the same as the increment below would.
			if (number == 0)
			{
				return 1;
			}

			return ++number;
		}

		public Payment Update(Guid id, Payment payment)
		{
			var currentPayment = this.Details(id);

			var somethingChanged = false;
			if (currentPayment.PaymentType != payment.PaymentType)
			{
				currentPayment.PaymentType = payment.PaymentType;
				somethingChanged = true;
			}
			if (currentPayment.PaymentMethod != payment.PaymentMethod)
			{
				currentPayment.PaymentMethod = payment.PaymentMethod;
				somethingChanged = true;
			}
			if (currentPayment.DocumentId != payment.DocumentId)
			{
				currentPayment.DocumentId = payment.DocumentId;
				somethingChanged = true;
			}
			if (currentPayment.SubTotal != payment.SubTotal)
			{
				currentPayment.SubTotal = payment.SubTotal;
				somethingChanged = true;
			}
			if (currentPayment.VatAmount != payment.VatAmount)
			{
				currentPayment.VatAmount = payment.VatAmount;
				somethingChanged = true;
			}
			if (currentPayment.Description != payment.Description)
			{
				currentPayment.Description = payment.Description;
				somethingChanged = true;
			}

			// TableId and EmployeeId are only taken from the input when it holds a non-empty
			// value, so they cannot be cleared here. The other fields are copied whatever value
			// they hold.
			if (!payment.TableId.IsNullOrEmpty() && currentPayment.TableId != payment.TableId)
			{
				currentPayment.TableId = payment.TableId;
				somethingChanged = true;
			}

			if (!payment.EmployeeId.IsNullOrEmpty() && currentPayment.EmployeeId != payment.EmployeeId)
			{
				currentPayment.EmployeeId = payment.EmployeeId;
				// The Employee navigation is reloaded so that it matches the new EmployeeId.
				currentPayment.Employee = !currentPayment.EmployeeId.IsNullOrEmpty() ? this._employeeService.Details(payment.EmployeeId.Value) : null;
				somethingChanged = true;
			}

			if (currentPayment.BankId != payment.BankId)
			{
				currentPayment.BankId = payment.BankId;
				somethingChanged = true;
			}

			if (currentPayment.RegularInvoice != payment.RegularInvoice)
			{
				currentPayment.RegularInvoice = payment.RegularInvoice;
				somethingChanged = true;
			}

			if(currentPayment.NoVat != payment.NoVat)
            {
				currentPayment.NoVat = payment.NoVat;
				somethingChanged = true;
			}
			
			// Validation runs before the save, so an invalid result is never stored.
			currentPayment.IsValid(false);

			if (somethingChanged)
			{
				this._repository.Update(currentPayment);
			}

			// The stored instance is returned whether or not a write happened.
			return currentPayment;
		}

		public Payment UpdateFiscalPayment(Guid documentId)
		{
			Payment fiscalPayment = this._repository.Search().FirstOrDefault(e => e.DocumentId == documentId);
			// A payment made by Virman is switched to Cash and saved, and any other method is left
			// as it is. A document with no payment gives null.
			if (fiscalPayment != null && fiscalPayment.PaymentMethod == PaymentMethod.Virman)
			{
				fiscalPayment.PaymentMethod = PaymentMethod.Cash;
				this._repository.Update(fiscalPayment);
			}
			// Validation runs after the save here and is skipped when no payment was found.
			fiscalPayment?.IsValid(false);
			return fiscalPayment;
		}

		public void Delete(Guid id)
		{
			this._repository.Delete(id);
		}

        public bool UpdatePayment(Payment payment, Guid InvoiceClientId, int? invoiceNo)
        {
			return this._repository.UpdatePayment(payment, InvoiceClientId, invoiceNo);
        }

        public void UpdatePayments(List<Guid> salesOrderIds, Guid invoiceClientId, bool noVat, int? invoiceNo)
        {
			this._repository.UpdatePayments(salesOrderIds, invoiceClientId, noVat, invoiceNo);
		}

        public object ChangeOnlinePayment(Guid salesOrderId, int paymentMethod, Guid? bankId, string spotId, PaymentTypeModel paymentTypeModel, PaymentTypeModel paymentTypeModelPrevious, string transactionId)
        {
			return this._repository.ChangeOnlinePayment(salesOrderId, paymentMethod, bankId, spotId, paymentTypeModel, paymentTypeModelPrevious, transactionId);
        }
    }
}
