/*
 * Extends the shared document model with sales order data: delivery details, table, serving and
 * delivery employees, payment, line items and client links. Its IsValid runs its own checks first,
 * then the DocumentModel checks. It merges every error into one dictionary, so a caller gets all
 * problems in a single DralazaPosValidationException rather than only the first group. Passing
 * close as true adds table and employee requirements on top of the delivery location length check,
 * which always runs.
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
    public class SalesOrderModel : DocumentModel
    {
        public DeliveryType DeliveryType { get; set; }

        public string DeliveryLocation { get; set; }

        public Guid? TableId { get; set; }

        public TableModel Table { get; set; }

        public Guid? EmployeeId { get; set; }

        public EmployeeModel Employee { get; set; }

        public Guid? DeliveryClientId { get; set; }

        public DeliveryClientModel DeliveryClient { get; set; }

        public Guid? DeliveryEmployeeId { get; set; }

        public EmployeeModel DeliveryEmployee { get; set; }

        public bool IssuedFiscal { get; set; }

        public int NrPeople { get; set; }

        public PaymentModel Payment { get; set; }

        public IEnumerable<SalesOrderItemModel> SalesOrderItems { get; set; }

        public bool? DeliveryCompleted { get; set; }

        public bool? ReturnFlag { get; set; }

        public Guid? ClientId { get; set; }

        public Guid? ApprovedBy { get; set; }

        public Guid? InvoiceClientId { get; set; }

        public Guid? OrdersRelationId { get; set; }

        public bool IssuedTotalOrdersInvoice { get; set; }

        /// <summary>
        /// Returns the same instance when valid, so a call can be chained; otherwise it throws.
        /// </summary>
        public Contracts.BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (DeliveryLocation.IsLongerThan(255))
            {
                errors.Add("deliveryLocation", ValidationMessage.LongerThan(255));
            }

            // Only a close request demands a table and an employee; otherwise both may still be
            // missing.
            if (close)
            {
                if (TableId.IsNullOrEmpty())
                {
                    errors.Add("TableId", ValidationMessage.Required());
                }

                if (EmployeeId.IsNullOrEmpty())
                {
                    errors.Add("EmployeeId", ValidationMessage.Required());
                }
            }

            // Base errors are caught and folded in with the ones above instead of being thrown
            // separately, so both groups reach the caller together.
            try
            {
                base.IsValid(close);
            }
            catch(DralazaPosValidationException ex)
            {
                foreach (var error in ex.Errors)
                {
                    errors.Add(error.Key, error.Value);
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
