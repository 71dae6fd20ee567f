/*
 * Describes one shift record of an employee as a persisted entity: its type, its start time, an
 * end time that may be absent, and a set of nullable money amounts for that shift. It also links
 * optionally to a User and carries a Pin that is not stored. IsValid requires only a non-empty Id
 * and reports failure by throwing a DralazaPosValidationException rather than by returning a
 * result.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;


namespace Dralaza.Pos.Entities
{    
    public class EmployeeClockTime : IEntity
    {
        public Guid Id { get; set; }
        public Guid EmployeeId { get; set; }
        public Employee Employee { get; set; }
        public ClockTimeType ClockTimeType { get; set; }
        public DateTime ClockInTime { get; set; }
        /// <summary>
        /// Nullable, unlike ClockInTime, so a record can exist without an end time.
        /// </summary>
        public DateTime? ClockOutTime { get; set; }
        public double? SalesAmount { get; set; }
        public double? FreeAmount { get; set; }
        public double? BankAmount { get; set; }
        public double? PayseraAmount { get; set; }
        public double? SwintoAmount { get; set; }
        public double? StartingAmount { get; set; }
        public double? HandoverAmount { get; set; }
        public double? Expenses { get; set; }
        public double? Damages { get; set; }        
        public bool Status { get; set; }
        public string Description { get; set; }
        public double? DeliveryAmount { get; set; }
        public double? DuePaymentAmount { get; set; }
        public double? EmployeeTip { get; set; }
        public double? ServiceFee { get; set; }
        public Guid? UserId { get; set; }
        public User User { get; set; }
        /// <summary>
        /// NotMapped keeps Pin out of the database mapping, so it is not stored as a column.
        /// </summary>
        [NotMapped]
        public string Pin {get;set;}
        /// <summary>
        /// The close argument is not read here. On success the same instance is returned.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            if (Id.IsNullOrEmpty())
            {
                validationResult.Add("id", ValidationMessage.Required());
            }
            // Errors are gathered first and then thrown together in one exception, keyed by field
            // name.
            if (validationResult.Any())
            {
                throw new DralazaPosValidationException(validationResult);
            }
            return this;
        }
    }
}
