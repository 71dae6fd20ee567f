/*
 * Carries an employee's identity together with a large set of business and configuration values in
 * one flat object: contact and fiscal details, bank fields, language, currency and country codes,
 * and many on/off feature flags. It has no behaviour, and every member is an auto-property that
 * callers fill and read directly. A plain bool flag is false when not set. The few bool? and Guid?
 * members can also be null, which lets a reader tell an unset value apart from an explicit false.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class EmployeeData
    {
        public Guid? EmployeeId { get; set; }
        public Guid? CountryId { get; set; }
        public String EmployeeName { get; set; }
        public String RoleName { get; set; }
        /// <summary>
        /// FoodLimit sits with the employee's name and role. EmployeeClocktimeModel carries a field
        /// of the same name and type.
        /// </summary>
        public double? FoodLimit { get; set; }       
        public String BusinessNumber { get; set; }
        public String FiscalNumber { get; set; }
        public String Address { get; set; }
        
        /// <summary>
        /// Bank details come as a free-text BankNr, plus an optional BankId and a BankName string.
        /// </summary>
        public String BankNr { get; set; }
        public Guid? BankId { get; set; }
        public String BankName { get; set; }
        public String Telephone { get; set; }
        public String ContactPerson { get; set; }
        public Guid? DefaultVatId { get; set; }
        public bool FiscalConfirmation { get; set; }
        public bool Delivery { get; set; }
        public bool FreeTable { get; set; }
        public bool KitchenPrinter { get; set; }
        public bool BankCard { get; set; }
        public bool DirectOrder { get; set; }
        public bool AdminClockin { get; set; }
        public bool PrintOrderAfterPayment { get; set; }
        public bool SplitOrder { get; set; }
        public bool LogoutAfterOrdering { get; set; }
        public bool BackToTablesAfterOrdering { get; set; }
        public bool WaiterAccess { get; set; }
        public bool AlwaysPrintOrder { get; set; }
        public bool OrderTotalNonFical { get; set; }
        public bool OrderTotalNonFiscalOptional { get; set; }
        public bool ManagerHandouts { get; set; }
        public bool HasMobilePos { get; set; }
        public bool DeliveryDefault { get; set; }
        public String Currency { get; set; }
        public bool FreePayment { get; set; }
        public String CountryCode { get; set; }
        public String ConfigName { get; set; }
        public bool NotRestaurant { get; set; }
        public bool AllowNegativeStock { get; set; }
        public bool ClientCard { get; set; }
        public bool OrderTotalNonFiscalItemComment { get; set; }
        public bool ActiveVouchers { get; set; }
        /// <summary>
        /// This is one of only three nullable flags in this class; ApproveDamages and
        /// AdminConfirmAppClose are the others. For each, null is a state separate from false.
        /// </summary>
        public bool? CloseSalesDayAutomatically { get; set; }
        public DateTime? ClosedTime { get; set; }
        public bool? ApproveDamages { get; set; }
        public bool? AdminConfirmAppClose { get; set; }
        public Guid? LanguageId { get; set; }
        public String LanguageCode { get; set; }
        public bool CodeAndMakers { get; set; }
        public bool CanCashOut { get; set; }
        /// <summary>
        /// Here Damages is a flag, whereas EmployeeClockTime and the report models hold Damages as
        /// a nullable amount.
        /// </summary>
        public bool Damages { get; set; }
        public bool LiveTicker { get; set; }
        public bool LiveTickerMyOrders { get; set; }
        public bool IncludeBankAmountHandouts { get; set; }
        public bool DisableOrderComments { get; set; }
        public bool LogoutAfterPayment { get; set; }
        public bool BackToTablesAfterPayment { get; set; }
        public bool FreePaymentConfirmation { get; set; }
        /// <summary>
        /// Vat is a numeric value held next to, but separate from, DefaultVatId.
        /// </summary>
        public double? Vat { get; set; }
        public bool FreeTablePermission { get; set; }
        public bool HasDisplays { get; set; }
        public bool OnlyFiscal { get; set; }
        public bool IsService { get; set; }
        public bool ServiceClient { get; set; }
        public Guid? EmployeeTablePlanId { get; set; }
        public bool DirectOnlyFiscal { get; set; }
        public bool SearchClientCards { get; set; }
        public bool EmployeeClocktimeProductSales { get; set; }
        /// <summary>
        /// GenericIdentifier, GenericSpotId, BaseUrl, MacKey and MacId are plain strings stored as
        /// given. Nothing in this class checks their format.
        /// </summary>
        public String GenericIdentifier { get; set; }
        public String GenericSpotId { get; set; }
        public String BaseUrl { get; set; }
        public String MacKey { get; set; }
        public String MacId { get; set; }
        public bool ShowAllTableTotals { get; set; }
        public bool DuePaymentPermission { get; set; }
        public bool DeleteOrderPermission { get; set; }
        public bool LiveTickerNoActions { get; set; }
        public bool WaiterSelfHandouts { get; set; }
        public bool CourseSpliters {get; set;}

        public bool MobileHideTotal { get; set; }
        public bool PriceList { get; set; }

        public bool ReservationsPermission { get; set; }
        public bool LiveTickerAllOrders { get; set; }
        public bool FreePaymentWithFiscal {get; set;}
        public bool PrinterNameTicket { get; set; }



    }
}
