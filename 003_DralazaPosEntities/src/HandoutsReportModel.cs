/*
 * Holds two report shapes. HandoutsReportModel is one row per clock-time record, with employee and
 * user names, its money amounts, a Difference, status text and the in and out times.
 * HandoutsReportTotalsModel holds a subset of the same amount fields as one object, without
 * identities, times or status.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class HandoutsReportModel
    {
        public Guid EmployeeClocktimeId { get; set; }
        public Guid EmployeeId { get; set; }
        public string EmployeeName { get; set; }      
        public string UserName { get; set; }
        public string Description { get; set; }
        public double? FreeAmount { get; set; }
        public double? HandoverAmount { get; set; }
        public double? SalesAmount { get; set; }
        public double? BankAmount { get; set; }
        public double? StartingAmount { get; set; }
        public double? Expenses { get; set; }
        /// <summary>
        /// Difference has no counterpart on EmployeeClockTime; it appears only in these report
        /// models.
        /// </summary>
        public double? Difference { get; set; }
        /// <summary>
        /// Status is text here, while EmployeeClockTime.Status is a bool.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// ClockTimeType is held as an int here rather than as the ClockTimeType type used by
        /// EmployeeClockTime.
        /// </summary>
        public int ClockTimeType { get; set; }
        public DateTime? ClockInTime { get; set; }
        public DateTime? ClockOutTime { get; set; }
        public double? Damages { get; set; }  

        public double? PayseraAmount { get; set; }

        public double? SwintoAmount { get; set; }

        public double? DeliveryAmount { get; set; }  
        
        public double? DuePaymentAmount { get; set; }  

        public double? ServiceFee { get; set; }  
    }

    /// <summary>
    /// Carries fewer amounts than the row model. Of the row's thirteen amount fields, three have no
    /// total here.
    /// </summary>
    public class HandoutsReportTotalsModel
    {        
        public double? FreeAmount { get; set; }
        public double? HandoverAmount { get; set; }
        public double? SalesAmount { get; set; }        
        public double? StartingAmount { get; set; }
        public double? Expenses { get; set; }
        public double? BankAmount { get; set; }
        public double? Difference { get; set; }        
        public double? Damages { get; set; }
        
        public double? DuePaymentAmount { get; set; }  

        public double? ServiceFee { get; set; }  
    }
}
