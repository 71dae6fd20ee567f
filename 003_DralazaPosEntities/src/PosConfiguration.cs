/*
 * Stores one point-of-sale configuration as an entity: identity, company and contact details,
 * optional links to country, bank, VAT rate, language and five printer slots, a long list of
 * feature switches, and integration settings held as plain strings. Each optional link is a
 * nullable id paired with a navigation property of the linked type. IsValid gathers every failure
 * before throwing, so a caller sees all of them in one DralazaPosValidationException, and it
 * returns the same instance when nothing fails.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class PosConfiguration : IEntity
    {
        public Guid Id { get; set; }

        public Guid? CountryId { get; set; }
        public Country Country { get; set; }

        public string Name { get; set; }

        public string BusinessNumber { get; set; }
        public string FiscalNumber { get; set; }
        public string Address { get; set; }
        public string BankNr { get; set; }
        public Guid? BankId { get; set; }
        public Bank Bank { get; set; }
        public string Telephone { get; set; }
        public string ContactPerson { get; set; }
        /// <summary>
        /// Each printer slot keeps its id and navigation property side by side; both are nullable,
        /// so any slot can stay unassigned and IsValid does not check it.
        /// </summary>
        public Guid? FiscalPrinterId { get; set; }
        public Printer FiscalPrinter { get; set; }
        public Guid? NonFiscalPrinterId { get; set; }
        public Printer NonFiscalPrinter { get; set; }
        public Guid? RegularInvoicePrinterId { get; set; }
        public Printer RegularInvoicePrinter { get; set; }
        public Guid? ComboPrinterId { get; set; }
        public Printer ComboPrinter { get; set; }
        /// <summary>
        /// vrsenje ure
        /// </summary>
        public bool Clocktimes { get; set; }
        /// <summary>
        /// default DDV
        /// </summary>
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
        public bool FixedStartAmount { get; set; }
        public double FixedStartAmountValue { get; set; }
        public bool FiscalOrderNumber { get; set; }
        public bool AlwaysPrintOrder { get; set; }
        public bool WaiterCanDelete { get; set; }
        public bool ManagerHandouts { get; set; }
        public bool HasMobilePos { get; set; }
        public bool DeliveryDefault { get; set; }
        /// <summary>
        /// Not range-checked by IsValid, so zero or negative values pass.
        /// </summary>
        public int NumberCopiesDelivery { get; set; }
        public string PosValue { get; set; } = null;
        public Guid? NonFiscalInvoicePrinterId { get; set; }
        public Printer NonFiscalInvoicePrinter { get; set; }
        public bool ReplicateGeneralPrinter { get; set; }
        /// <summary>
        /// DefaultValue is metadata only: a newly constructed instance still has FreePayment false
        /// until it is set, and true applies only where some code reads the attribute.
        /// </summary>
        [DefaultValue(true)]
        public bool FreePayment { get; set; }
        public bool ReplicateTotalPrinter { get; set; }
        public bool ReplicateRegularInvoicePrinter { get; set; }
        public bool NotRestaurant { get; set; }
        public bool AllowNegativeStock { get; set; }
        public bool ClientCard { get; set; }
        public bool OrderTotalNonFiscalItemComment { get; set; }
        public bool ActiveVouchers { get; set; }
        /// <summary>
        /// Nullable, so null (not set) is distinct from false; the same pair of fields appears in
        /// POSConfigurationModel.
        /// </summary>
        public bool? CloseSalesDayAutomatically { get; set; }
        public DateTime? ClosedTime { get; set; }
        public bool DontCalculateClientCardSales { get; set; }
        public bool ApproveDamages { get; set; }
        public bool AdminConfirmAppClose { get; set; }
        public Guid? LanguageId { get; set; }
        public Language Language { get; set; }
        public bool CodeAndMakers { get; set; }
        public bool Damages { get; set; }
        public bool LiveTicker { get; set; }
        public bool LiveTickerMyOrders { get; set; }
        public bool IncludeBankAmountHandouts { get; set; }
        public bool PrintQuantityOnTheLeftSide { get; set; } = false;
        public bool DisableOrderComments { get; set; }
        public bool FreePaymentConfirmation { get; set; }
        public bool HasDisplays { get; set; }
        public bool OnlyFiscal { get; set; } = false;
        public bool IsService { get; set; } = false;
        /// <summary>
        /// These integration ids, secrets and URLs are plain strings with no checks in IsValid, so
        /// empty or missing values pass validation.
        /// </summary>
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
        public double ReservationDuration { get; set; }
        public string FiscalExtraMessage { get; set; }
        /// <summary>
        /// Both nullable: null means no value, which is distinct from 0.
        /// </summary>
        public double? CurrencyExchange { get; set; }
        public double? CardPaymentFee { get; set; }
        public bool FreePaymentWithFiscal { get; set; }
        public bool PrinterNameTicket { get; set; }

        /// <summary>
        /// The close argument is accepted but not read here. Error keys are lower-case ("id",
        /// "name"), unlike Printer and Product, which use "Id" and "Name". Example: a 300-character
        /// Name passes the required check and adds one "name" entry for its length, so the method
        /// throws; a 10-character Name with a non-empty Id returns this.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            Dictionary<string, string> errors = new Dictionary<string, string>();

            if (Id.IsNullOrEmpty())
            {
                errors.Add("id", ValidationMessage.Required());
            }

            if (Name.IsNullOrEmpty())
            {
                errors.Add("name", ValidationMessage.Required());
            }

            // An empty Name fails the previous check and cannot also exceed 255 characters, so the
            // two name checks never both add an entry; this matters because Dictionary.Add throws
            // on a repeated key.
            if (Name.IsLongerThan(255))
            {
                errors.Add("name", ValidationMessage.LongerThan(255));
            }

            if (errors.Any())
            {
                throw new DralazaPosValidationException(errors);
            }

            return this;
        }
    }
}
