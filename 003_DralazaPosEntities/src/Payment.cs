/*
 * Payment extends Document with a payment type and method, optional links to a table, an employee
 * and another document, and flags. Its IsValid hides the base method with new: when close is true
 * it first requires DocumentId, then runs the base checks and merges their errors, so one
 * exception carries both sets. PaymentHistory stores a Payload string in a jsonb column, linked to
 * a Document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities
{
    public class Payment : Document
    {
        public PaymentType PaymentType { get; set; }
        public PaymentMethod PaymentMethod { get; set; }
        public Guid? TableId { get; set; }
        public Table Table { get; set; }
        public Guid? EmployeeId { get; set; }
        public Employee Employee { get; set; }
        public Guid? DocumentId { get; set; }
        public Document Document { get; set; }
        public bool RegularInvoice { get; set; }
        public bool NoVat { get; set; }
        public Guid? FreePaymentApprovedBy { get; set; }
        /// <summary>
        /// Because this is declared with new, it runs only when called through a Payment-typed
        /// reference. A Document-typed reference runs the base method instead.
        /// </summary>
        public new IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            if (close)
            {
                if (DocumentId.IsNullOrEmpty())
                {
                    validationResult.Add("DocumentId", ValidationMessage.Required());
                }
            }

            // The base exception is caught so that its errors join this method's own. When both
            // fail, the caller gets one exception containing every key.
            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException ex)
            {
                foreach (var err in ex.Errors)
                {
                    validationResult.Add(err.Key, err.Value);
                }
            }
            if (validationResult.Any())
            {
                throw new DralazaPosValidationException(validationResult);
            }
            return this;
        }
    }

    public class PaymentHistory
    {
        public Guid Id { get; set; }
        public Guid DocumentId { get; set; }
        [System.ComponentModel.DataAnnotations.Schema.Column(TypeName = "jsonb")]     
        public String Payload { get; set; }
        public virtual Document Document { get; set; }
    }
}
