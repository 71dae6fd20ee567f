/*
 * Extends the shared document model with a vendor, invoice number and date, employee, payment
 * amount and an expense flag. Its IsValid adds requirements that apply when closing, runs the
 * DocumentModel checks, and merges both error sets into one exception.
 */
using Newtonsoft.Json;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class VendorPurchaseModel : DocumentModel
    {
        public Guid? VendorId { get; set; }

        public VendorModel Vendor { get; set; }

        public string InvoiceNumber { get; set; }

        public Guid? EmployeeId { get; set; }

        public EmployeeModel Employee { get; set; }

        public DateTime? InvoiceDate { get; set; }

        public double? PurchaseInvoicePayment { get; set; }

        public bool Expense { get; set; }

        public new Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            // Only closing demands a vendor and an invoice number, so a purchase that is not being
            // closed passes without them.
            if (close)
            {
                if (VendorId.IsNullOrEmpty())
                {
                    errors.Add("vendorId", ValidationMessage.Required());
                }

                if (InvoiceNumber.IsNullOrEmpty())
                {
                    errors.Add("invoiceNumber", ValidationMessage.Required());
                }
            }

            // Base errors are caught and appended rather than rethrown, so vendor, invoice and
            // document problems surface in the same exception.
            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException ex)
            {
                foreach (var err in ex.Errors)
                {
                    errors.Add(err.Key, err.Value);
                }
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
