/*
 * Extends the document model with payment details: type, method, table, employee and bank, plus
 * links to a source document and an invoice client. IsValid adds its own required-field checks
 * only when close is true, then runs the base document checks, merges their errors into one
 * dictionary and throws a single exception if any were found.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class PaymentModel : DocumentModel
    {
        public PaymentType PaymentType { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public Guid? DocumentId { get; set; }
        public DocumentModel Document { get; set; }
        public Guid? TableId { get; set; }
        public TableModel Table { get; set; }
        public Guid? EmployeeId { get; set; }
        public EmployeeModel Employee { get; set; }
        public InvoiceClientModel InvoiceClient { get; set; }
        public Guid? BankId { get; set; }
        public BankModel Bank { get; set; }
        public bool RegularInvoice { get; set; }
        public bool NoVat { get; set; }

        public Guid? FreePaymentApprovedBy {get;set;}

        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            // In close mode DocumentId, TableId and EmployeeId must be set; outside it they may
            // stay null.
            if (close)
            {
                if (DocumentId.IsNullOrEmpty()) errors.Add("DocumentId", ValidationMessage.Required());
                if (TableId.IsNullOrEmpty()) errors.Add("TableId", ValidationMessage.Required());
                if (EmployeeId.IsNullOrEmpty()) errors.Add("EmployeeId", ValidationMessage.Required());
            }

            // The base exception is caught so its errors and these are reported together; a base
            // key equal to one already added makes Dictionary.Add throw ArgumentException instead.
            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException spe)
            {
                foreach (var e in spe.Errors)
                {
                    errors.Add(e.Key, e.Value);
                }
            }

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
