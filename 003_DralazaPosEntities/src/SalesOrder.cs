/*
 * A sales order document that builds on Document with delivery type and location, table, serving
 * and delivery employees, clients, invoice numbering, due payment, tip and fiscal flags. Payment
 * rides along on the object but is not mapped for storage. IsValid merges its own length check
 * with the errors from Document.IsValid into one dictionary, then throws a single validation
 * exception that holds both sets.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dralaza.Pos.Entities
{
    public class SalesOrder : Document
    {
        #region Properties
        public DeliveryType DeliveryType { get; set; }
        public string? DeliveryLocation { get; set; }
        public Guid? TableId { get; set; }
        public Table? Table { get; set; }
        public Guid? EmployeeId { get; set; }
        public Employee? Employee { get; set; }

        public Guid? DeliveryClientId { get; set; }
        public DeliveryClient? DeliveryClient { get; set; }

        public Guid? DeliveryEmployeeId { get; set; }
        public Employee? DeliveryEmployee { get; set; }

        public bool IssuedFiscal { get; set; }

        public int NrPeople { get; set; }

        /// <summary>
        /// NotMapped keeps EF Core from persisting this value with the order; it exists only on the
        /// object in memory.
        /// </summary>
        [NotMapped]
        public Payment Payment { get; set; }

        /// <summary>
        /// InverseProperty pairs this collection with the SalesOrder navigation on SalesOrderItem,
        /// so EF Core treats both as one relationship.
        /// </summary>
        [InverseProperty("SalesOrder")]
        public IEnumerable<SalesOrderItem>? SalesOrderItems { set; get; }

        public bool? DeliveryCompleted { set; get; }

        public bool? ReturnFlag { get; set; }

        public Guid? ClientId { get; set; }

        public Guid? ApprovedBy { get; set; }

        public Guid? InvoiceClientId { get; set; }

        public int? RegularInvoiceNumber { get; set; }

        public Guid? OrdersRelationId { get; set; }

        public double? DuePaymentPayed { get; set; }

        public double? EmployeeTip { get; set; }

        public bool IssuedFiscalCopy { get; set; }

        public Guid? ReservationId { get; set; }

        public bool IssuedTotalOrdersInvoice { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// The local check runs first, then the base check, with close passed through. Base
        /// validation errors are copied key by key, and any other exception type from the base
        /// passes through unchanged. A 300-character location plus a base error ends up as two
        /// entries in one exception. Base keys must differ from "deliveryLocation", because
        /// Dictionary.Add rejects duplicate keys.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (DeliveryLocation.IsLongerThan(255))
                errors.Add("deliveryLocation", ValidationMessage.LongerThan(255));

            try
            {
                base.IsValid(close);
            }
            catch (DralazaPosValidationException ex)
            {
                foreach (var error in ex.Errors)
                    errors.Add(error.Key, error.Value);
            }

            if (errors.Any())
                throw new DralazaPosValidationException(errors);

            return this;
        }
        #endregion
    }
}
