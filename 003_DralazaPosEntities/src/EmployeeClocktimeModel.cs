/*
 * Flat view of a clock-time record in which every value type is nullable, so a missing field stays
 * null instead of becoming zero or false. It adds fields the entity lacks, such as the employee's
 * name, the role name, a food limit, an admin clock-in flag and an employee user id.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class EmployeeClocktimeModel
    {
        public Guid? Id { get; set; }
        public Guid? EmployeeId { get; set; }
        public String EmployeeName { get; set; }
        public ClockTimeType? ClockTimeType { get; set; }
        public DateTime? ClockInTime { get; set; }
        public DateTime? ClockOutTime { get; set; }
        public double? SalesAmount { get; set; }
        public double? FreeAmount { get; set; }
        public double? BankAmount { get; set; }
        public double? PayseraAmount { get; set; }

        public double? SwintoAmount { get; set; }
        public double? StartingAmount { get; set; }
        public double? HandoverAmount { get; set; }
        public double? Expenses { get; set; }
        public bool? Status { get; set; }
        public string Description { get; set; }
        public Guid? UserId { get; set; }
        public string RoleName { get; set; }
        public bool? AdminClockin { get; set; }
        public Guid? EmployeeUserId { get; set; }
        public double? Damages { get; set; }
        /// <summary>
        /// FoodLimit also appears on EmployeeData. EmployeeClockTime has no field of that name.
        /// </summary>
        public double? FoodLimit { get; set; }
        public double? DeliveryAmount { get; set; }
        public double? DuePaymentAmount { get; set; }
        public double? EmployeeTip { get; set; }  

        public double? ServiceFee { get; set; }
    }
}
