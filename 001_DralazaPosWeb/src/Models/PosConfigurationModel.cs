/*
 * Carries the full configuration of a point of sale: business identity, linked country, bank,
 * language, default VAT and several printers, a long set of on/off switches, and settings for
 * outside services. Two properties take defaults from ConfigHelper when an instance is built.
 * IsValid checks only the name and throws one validation exception that lists every failure found.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Helpers;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class PosConfigurationModel : BaseModel
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Each optional link comes as a nullable Id plus an object of the linked type; nothing
        /// here ties the two together, so either may be set without the other.
        /// </summary>
        public Guid? CountryId { get; set; }
        public Country Country { get; set; }
        public string Name { get; set; }
        public string BusinessNumber { get; set; }
        public string FiscalNumber { get; set; }
        public string Address { get; set; }
        public string BankNr {  get; set; }
        public Guid? BankId { get; set; }
        public BankModel Bank { get; set; }
        public string Telephone { get; set; }
        public string PosValue { get; set; }
        public string ContactPerson { get; set; }
        public Guid? FiscalPrinterId { get; set; }
        /// <summary>
        /// FiscalPrinter is typed as the web PrinterModel, while the other printer links below use
        /// the Printer entity type, so code that fills them works with two different shapes.
        /// </summary>
        public PrinterModel FiscalPrinter { get; set; }
        public Guid? NonFiscalPrinterId { get; set; }
        public Printer NonFiscalPrinter { get; set; }
        public Guid? RegularInvoicePrinterId { get; set; }
        public Printer RegularInvoicePrinter { get; set; }
        public Guid? ComboPrinterId { get; set; }
        public Printer ComboPrinter { get; set; }
        public bool Clocktimes { get; set; }
        public Guid? DefaultVatId { get; set; }
        public Vat DefaultVat { get; set; }
        public bool FiscalConfirmation { get; set; }
        public bool Delivery { get; set; }
        public bool FreeTable { get; set; }
        public bool KitchenPrinter { get; set; }
        public bool BankCard { get; set; }
        public bool DirectOrder { get; set; }
        public bool OrderTotalNonFical { get; set; }
        public bool OrderTotalNonFiscalOptional { get; set; }
        public bool AdminClockin { get; set; }
        public bool PrintOrderAfterPayment { get; set; }
        public bool SplitOrder { get; set; }
        public bool LogoutAfterOrdering { get; set; }
        public bool LogoutAfterPayment { get; set; }
        public bool BackToTablesAfterOrdering { get; set; }
        public bool BackToTablesAfterPayment { get; set; }
        public bool WaiterAccess { get; set; }
        /// <summary>
        /// FixedStartAmountValue sits beside this flag; the class does not tie the value to the
        /// flag or check its range.
        /// </summary>
        public bool FixedStartAmount { get; set; }
        public double FixedStartAmountValue { get; set; }
        public bool FiscalOrderNumber { get; set; }
        public bool AlwaysPrintOrder { get; set; }
        public bool WaiterCanDelete { get; set; }
        public bool ManagerHandouts { get; set; }
        public bool HasMobilePos { get; set; }
        public bool DeliveryDefault { get; set; }
        public int NumberCopiesDelivery { get; set; }
        public Guid? NonFiscalInvoicePrinterId { get; set; }
        public Printer NonFiscalInvoicePrinter { get; set; }
        public bool ReplicateGeneralPrinter { get; set; }
        public bool FreePayment { get; set; }
        public bool ReplicateTotalPrinter { get; set;}
        public bool ReplicateRegularInvoicePrinter { get; set; }
        public bool NotRestaurant { get; set;}

        public bool AllowNegativeStock { get; set; }

        public bool ClientCard { get; set; }

        public bool OrderTotalNonFiscalItemComment { get; set; }

        public bool ActiveVouchers { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset as well as true or false; ClosedTime is likewise
        /// nullable.
        /// </summary>
        public bool? CloseSalesDayAutomatically { get; set; }
        public DateTime? ClosedTime { get; set; }

        public bool DontCalculateClientCardSales { get; set; }

        public bool ApproveDamages { get; set; }

        public bool AdminConfirmAppClose { get; set; }

        /// <summary>
        /// Read from ConfigHelper.Expiration once for each new instance, before any object
        /// initializer runs; a later assignment replaces it.
        /// </summary>
        public DateTime? ExpireDate { get; set; } = ConfigHelper.Expiration;

        public Guid? LanguageId { get; set; }

        public Language Language { get; set; }

        public bool CodeAndMakers { get; set; }

        public bool Damages {  get; set; }

        public bool LiveTicker {  get; set; }

        public string DeviceId {  get; set; }

        public bool IntegrationDelivery { get; set; }

        public bool LiveTickerMyOrders { get; set; }

        public bool IncludeBankAmountHandouts { get; set; }
        public bool AutoStart { get; set; }
         
        public bool PrintQuantityOnTheLeftSide { get; set; }

        public bool DisableOrderComments { get; set; }
        public bool FreePaymentConfirmation { get; set; }

        public bool HasDisplays { get; set; }

        public bool OnlyFiscal { get; set; }
        public bool IsService { get; set; }
        public string TwilioSID { get; set; }
        public string TwilioSecret { get; set; }
        public string TwilioNumber { get; set; }
        public bool ServiceClient { get; set; }
        public bool ShowAllTableTotals { get; set; }
        public bool DirectOnlyFiscal { get; set; }
        public bool SearchClientCards { get; set; }
        public bool EmployeeClocktimeProductSales { get; set; }
        public string BaseUrl { get; set; }
        public string MacKey { get; set; }
        public string MacId { get; set; }
        public string GenericIdentifier { get; set; }
        public string GenericSpotId { get; set; }

        public string SwintoBaseUrl { get; set; }
        public string SwintoClientId { get; set; }
        public string SwintoSecret { get; set; }
        public string SwintoGenericId { get; set; }
        public string SwintoAuthBaseUrl { get; set; }
        public bool LiveTickerNoActions { get; set; }
        public bool WaiterSelfHandouts { get; set; }
        
        public bool CourseSpliters { get; set; }
        public bool MobileHideTotal { get; set; }

        public bool PriceList { get; set; }
        /// <summary>
        /// A plain double with no unit or range enforced here.
        /// </summary>
        public double ReservationDuration { get; set; }

        /// <summary>
        /// True only when ConfigHelper has both an OrganizationalUnitId and a TenantId at
        /// construction; for example, a unit id with a null tenant id gives false. It is not
        /// recomputed if ConfigHelper changes later.
        /// </summary>
        public bool ERPIntegrated { get; set; } = ConfigHelper.OrganizationalUnitId.HasValue && ConfigHelper.TenantId.HasValue;
        public string FiscalExtraMessage { get; set; }
        /// <summary>
        /// CurrencyExchange and CardPaymentFee are nullable, so null is distinct from zero for
        /// them.
        /// </summary>
        public double? CurrencyExchange { get; set; }
        public double? CardPaymentFee { get; set; }
        public bool FreePaymentWithFiscal { get; set; }
        public bool PrinterNameTicket { get; set; }

        /// <summary>
        /// The close flag is ignored, so the same name checks run in both modes, and on success the
        /// instance is returned for chaining.
        /// </summary>
        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            // Errors here use the lowercase key name, unlike the Name key in MenuModel and
            // PrinterModel, so anything matching error keys must expect the lowercase form.
            if (Name.IsNullOrEmpty()) errors.Add("name", ValidationMessage.Required());
            if (Name.IsLongerThan(255)) errors.Add("name", ValidationMessage.LongerThan(255));

            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
