/*
 * Reads, edits and publishes the point-of-sale configuration record. Details loads the first
 * stored configuration row together with its bank, printer, VAT, country and language references.
 * Update reloads that row, copies each differing field from the incoming object onto it, encrypts
 * the two API secrets before storing them, and asks the repository to save only when something
 * changed. setConfigToDepencyInjection copies a few stored values into the injected PosConfig
 * object, so it must run after an Update whose closing, language or country values should take
 * effect there. The remaining methods pass through to the printer service and repositories, or
 * report this machine's IPv4 addresses.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Dralaza.Pos.Services;

/// <summary>
/// Every configuration method works on whatever row Details returns first; nothing here picks a
/// configuration by id, so the store is treated as holding a single configuration.
/// </summary>
public class PosConfiguationService : IPosConfiguationService
{
    /// <summary>
    /// Supplies the configuration row and the licence records; Details, Update and both licence
    /// methods all go through it.
    /// </summary>
    private readonly IPosConfigurationRepository _repository;
    /// <summary>
    /// Only SetConfigCountryAndPrintersAndLanguage uses this.
    /// </summary>
    private readonly IPrinterService _printerService;
    /// <summary>
    /// Only GetLanguages uses this.
    /// </summary>
    private readonly ILanguageRepository _languageRepository;
    /// <summary>
    /// Settings object received from the container. setConfigToDepencyInjection writes into it, and
    /// no other method here reads or changes it.
    /// </summary>
    private readonly PosConfig _posConfig;

    /// <summary>
    /// Stores the four dependencies without checking them, so a missing one only fails when a
    /// method that uses it runs.
    /// </summary>
    public PosConfiguationService(IPosConfigurationRepository repository, IPrinterService printerService, ILanguageRepository languageRepository, PosConfig posConfig)
    {
        _repository = repository;
        _printerService = printerService;
        _languageRepository = languageRepository;
        _posConfig = posConfig;
    }

    /// <summary>
    /// Returns the first configuration row with nine navigation properties eagerly loaded, so
    /// callers and Update can read the bank, printers, default VAT, country and language without
    /// further queries. No ordering is applied. FirstOrDefault gives null when the table is empty.
    /// </summary>
    public PosConfiguration Details()
    {
        return _repository.Search()
            .Include(e => e.Bank)
            .Include(e => e.FiscalPrinter)
            .Include(e => e.ComboPrinter)
            .Include(e => e.NonFiscalPrinter)
            .Include(e => e.RegularInvoicePrinter)
            .Include(e => e.NonFiscalInvoicePrinter)
            .Include(e => e.DefaultVat)
            .Include(e => e.Country)
            .Include(e => e.Language)
            .FirstOrDefault();
    }

    /// <summary>
    /// Merges the incoming settings into the stored row and returns the stored row, not the
    /// argument. Each block compares one field, copies it only when it differs, and sets changed.
    /// The repository is called once at the end, and not at all when every field matched and the
    /// payment spot lookup did not run. Fields that no block mentions keep their stored values,
    /// whatever the argument holds.
    /// </summary>
    public PosConfiguration Update(PosConfiguration posConfiguation)
    {
        // The row is reloaded instead of using the argument, so the returned object carries the
        // loaded navigations. A configuration row must already exist, because the result is
        // dereferenced right away.
        var posConfig = Details();
        // This is only ever set to true inside a block, so at the end it tells whether the save is
        // needed.
        var changed = false;
        // Every scalar block has this shape: compare with !=, copy, flag. For a string field, !=
        // compares the text, so null against an empty text counts as a change. For a nullable
        // value field, null on one side and a value on the other also counts as a change.
        if (posConfig.Name != posConfiguation.Name)
        {
            posConfig.Name = posConfiguation.Name;
            changed = true;
        }
        if (posConfig.BusinessNumber != posConfiguation.BusinessNumber)
        {
            posConfig.BusinessNumber = posConfiguation.BusinessNumber;
            changed = true;
        }
        if (posConfig.FiscalNumber != posConfiguation.FiscalNumber)
        {
            posConfig.FiscalNumber = posConfiguation.FiscalNumber;
            changed = true;
        }
        if (posConfig.Address != posConfiguation.Address)
        {
            posConfig.Address = posConfiguation.Address;
            changed = true;
        }
        if (posConfig.BankNr != posConfiguation.BankNr)
        {
            posConfig.BankNr = posConfiguation.BankNr;
            changed = true;
        }
        // When a foreign key such as BankId changes, the navigation is replaced along with the id,
        // so the row never keeps the previously loaded Bank next to a new BankId. If the
        // argument's navigation is null, the stored navigation becomes null while the id takes the
        // new value.
        if (posConfig.BankId != posConfiguation.BankId)
        {
            posConfig.BankId = posConfiguation.BankId;
            posConfig.Bank = posConfiguation.Bank;
            changed = true;
        }
        if (posConfig.Telephone != posConfiguation.Telephone)
        {
            posConfig.Telephone = posConfiguation.Telephone;
            changed = true;
        }
        if (posConfig.ContactPerson != posConfiguation.ContactPerson)
        {
            posConfig.ContactPerson = posConfiguation.ContactPerson;
            changed = true;
        }
        // The printer keys follow the same rule: a changed FiscalPrinterId brings the argument's
        // FiscalPrinter object with it. NonFiscalInvoicePrinterId is handled further down with the
        // same pattern.
        if (posConfig.FiscalPrinterId != posConfiguation.FiscalPrinterId)
        {
            posConfig.FiscalPrinterId = posConfiguation.FiscalPrinterId;
            posConfig.FiscalPrinter = posConfiguation.FiscalPrinter;
            changed = true;
        }
        if (posConfig.ComboPrinterId != posConfiguation.ComboPrinterId)
        {
            posConfig.ComboPrinterId = posConfiguation.ComboPrinterId;
            posConfig.ComboPrinter = posConfiguation.ComboPrinter;
            changed = true;
        }
        if (posConfig.NonFiscalPrinterId != posConfiguation.NonFiscalPrinterId)
        {
            posConfig.NonFiscalPrinterId = posConfiguation.NonFiscalPrinterId;
            posConfig.NonFiscalPrinter = posConfiguation.NonFiscalPrinter;
            changed = true;
        }
        if (posConfig.RegularInvoicePrinterId != posConfiguation.RegularInvoicePrinterId)
        {
            posConfig.RegularInvoicePrinterId = posConfiguation.RegularInvoicePrinterId;
            posConfig.RegularInvoicePrinter = posConfiguation.RegularInvoicePrinter;
            changed = true;
        }
        if (posConfig.Clocktimes != posConfiguation.Clocktimes)
        {
            posConfig.Clocktimes = posConfiguation.Clocktimes;
            changed = true;
        }
        if (posConfig.DefaultVatId != posConfiguation.DefaultVatId)
        {
            posConfig.DefaultVatId = posConfiguation.DefaultVatId;
            posConfig.DefaultVat = posConfiguation.DefaultVat;
            changed = true;
        }
        if (posConfig.FiscalConfirmation != posConfiguation.FiscalConfirmation)
        {
            posConfig.FiscalConfirmation = posConfiguation.FiscalConfirmation;
            changed = true;
        }
        if (posConfig.Delivery != posConfiguation.Delivery)
        {
            posConfig.Delivery = posConfiguation.Delivery;
            changed = true;
        }
        if (posConfig.FreeTable != posConfiguation.FreeTable)
        {
            posConfig.FreeTable = posConfiguation.FreeTable;
            changed = true;
        }
        if (posConfig.KitchenPrinter != posConfiguation.KitchenPrinter)
        {
            posConfig.KitchenPrinter = posConfiguation.KitchenPrinter;
            changed = true;
        }
        if (posConfig.BankCard != posConfiguation.BankCard)
        {
            posConfig.BankCard = posConfiguation.BankCard;
            changed = true;
        }
        if (posConfig.DirectOrder != posConfiguation.DirectOrder)
        {
            posConfig.DirectOrder = posConfiguation.DirectOrder;
            changed = true;
        }
        if (posConfig.OrderTotalNonFical != posConfiguation.OrderTotalNonFical)
        {
            posConfig.OrderTotalNonFical = posConfiguation.OrderTotalNonFical;
            changed = true;
        }
        if (posConfig.AdminClockin != posConfiguation.AdminClockin)
        {
            posConfig.AdminClockin = posConfiguation.AdminClockin;
            changed = true;
        }
        if (posConfig.PrintOrderAfterPayment != posConfiguation.PrintOrderAfterPayment)
        {
            posConfig.PrintOrderAfterPayment = posConfiguation.PrintOrderAfterPayment;
            changed = true;
        }
        if (posConfig.SplitOrder != posConfiguation.SplitOrder)
        {
            posConfig.SplitOrder = posConfiguation.SplitOrder;
            changed = true;
        }
        if (posConfig.LogoutAfterOrdering != posConfiguation.LogoutAfterOrdering)
        {
            posConfig.LogoutAfterOrdering = posConfiguation.LogoutAfterOrdering;
            changed = true;
        }
        if (posConfig.BackToTablesAfterOrdering != posConfiguation.BackToTablesAfterOrdering)
        {
            posConfig.BackToTablesAfterOrdering = posConfiguation.BackToTablesAfterOrdering;
            changed = true;
        }
        if (posConfig.LogoutAfterPayment != posConfiguation.LogoutAfterPayment)
        {
            posConfig.LogoutAfterPayment = posConfiguation.LogoutAfterPayment;
            changed = true;
        }
        if (posConfig.BackToTablesAfterPayment != posConfiguation.BackToTablesAfterPayment)
        {
            posConfig.BackToTablesAfterPayment = posConfiguation.BackToTablesAfterPayment;
            changed = true;
        }
        if (posConfig.WaiterAccess != posConfiguation.WaiterAccess)
        {
            posConfig.WaiterAccess = posConfiguation.WaiterAccess;
            changed = true;
        }
        if (posConfig.FixedStartAmount != posConfiguation.FixedStartAmount)
        {
            posConfig.FixedStartAmount = posConfiguation.FixedStartAmount;
            changed = true;
        }
        if (posConfig.FixedStartAmountValue != posConfiguation.FixedStartAmountValue)
        {
            posConfig.FixedStartAmountValue = posConfiguation.FixedStartAmountValue;
            changed = true;
        }
        if (posConfig.FiscalOrderNumber != posConfiguation.FiscalOrderNumber)
        {
            posConfig.FiscalOrderNumber = posConfiguation.FiscalOrderNumber;
            changed = true;
        }
        if (posConfig.AlwaysPrintOrder != posConfiguation.AlwaysPrintOrder)
        {
            posConfig.AlwaysPrintOrder = posConfiguation.AlwaysPrintOrder;
            changed = true;
        }
        if (posConfig.WaiterCanDelete != posConfiguation.WaiterCanDelete)
        {
            posConfig.WaiterCanDelete = posConfiguation.WaiterCanDelete;
            changed = true;
        }
        if (posConfig.ManagerHandouts != posConfiguation.ManagerHandouts)
        {
            posConfig.ManagerHandouts = posConfiguation.ManagerHandouts;
            changed = true;
        }
        if (posConfig.HasMobilePos != posConfiguation.HasMobilePos)
        {
            posConfig.HasMobilePos = posConfiguation.HasMobilePos;
            changed = true;
        }
        if (posConfig.DeliveryDefault != posConfiguation.DeliveryDefault)
        {
            posConfig.DeliveryDefault = posConfiguation.DeliveryDefault;
            changed = true;
        }
        if (posConfig.NumberCopiesDelivery != posConfiguation.NumberCopiesDelivery)
        {
            posConfig.NumberCopiesDelivery = posConfiguation.NumberCopiesDelivery;
            changed = true;
        }
        if (posConfig.NonFiscalInvoicePrinterId != posConfiguation.NonFiscalInvoicePrinterId)
        {
            posConfig.NonFiscalInvoicePrinterId = posConfiguation.NonFiscalInvoicePrinterId;
            posConfig.NonFiscalInvoicePrinter = posConfiguation.NonFiscalInvoicePrinter;
            changed = true;
        }
        if (posConfig.ReplicateGeneralPrinter != posConfiguation.ReplicateGeneralPrinter)
        {
            posConfig.ReplicateGeneralPrinter = posConfiguation.ReplicateGeneralPrinter;
            changed = true;
        }
        // Here the navigation is assigned before the id, the reverse of the earlier blocks. Both
        // values still come from the argument, so the outcome is the same.
        if (posConfig.CountryId != posConfiguation.CountryId)
        {
            posConfig.Country = posConfiguation.Country;
            posConfig.CountryId = posConfiguation.CountryId;
            changed = true;
        }
        if (posConfig.FreePayment != posConfiguation.FreePayment)
        {
            posConfig.FreePayment = posConfiguation.FreePayment;
            changed = true;
        }
        if (posConfig.ReplicateTotalPrinter != posConfiguation.ReplicateTotalPrinter)
        {
            posConfig.ReplicateTotalPrinter = posConfiguation.ReplicateTotalPrinter;
            changed = true;
        }
        if (posConfig.ReplicateRegularInvoicePrinter != posConfiguation.ReplicateRegularInvoicePrinter)
        {
            posConfig.ReplicateRegularInvoicePrinter = posConfiguation.ReplicateRegularInvoicePrinter;
            changed = true;
        }
        if (posConfig.NotRestaurant != posConfiguation.NotRestaurant)
        {
            posConfig.NotRestaurant = posConfiguation.NotRestaurant;
            changed = true;
        }
        if (posConfig.AllowNegativeStock != posConfiguation.AllowNegativeStock)
        {
            posConfig.AllowNegativeStock = posConfiguation.AllowNegativeStock;
            changed = true;
        }
        if (posConfig.ClientCard != posConfiguation.ClientCard)
        {
            posConfig.ClientCard = posConfiguation.ClientCard;
            changed = true;
        }
        if (posConfig.OrderTotalNonFiscalItemComment != posConfiguation.OrderTotalNonFiscalItemComment)
        {
            posConfig.OrderTotalNonFiscalItemComment = posConfiguation.OrderTotalNonFiscalItemComment;
            changed = true;
        }
        if (posConfig.ActiveVouchers != posConfiguation.ActiveVouchers)
        {
            posConfig.ActiveVouchers = posConfiguation.ActiveVouchers;
            changed = true;
        }
        if (posConfig.CloseSalesDayAutomatically != posConfiguation.CloseSalesDayAutomatically)
        {
            posConfig.CloseSalesDayAutomatically = posConfiguation.CloseSalesDayAutomatically;
            changed = true;
        }
        if (posConfig.ClosedTime != posConfiguation.ClosedTime)
        {
            posConfig.ClosedTime = posConfiguation.ClosedTime;
            changed = true;
        }
        if (posConfig.DontCalculateClientCardSales != posConfiguation.DontCalculateClientCardSales)
        {
            posConfig.DontCalculateClientCardSales = posConfiguation.DontCalculateClientCardSales;
            changed = true;
        }
        if (posConfig.ApproveDamages != posConfiguation.ApproveDamages)
        {
            posConfig.ApproveDamages = posConfiguation.ApproveDamages;
            changed = true;
        }
        if (posConfig.AdminConfirmAppClose != posConfiguation.AdminConfirmAppClose)
        {
            posConfig.AdminConfirmAppClose = posConfiguation.AdminConfirmAppClose;
            changed = true;
        }
        // Language uses the same order as Country. setConfigToDepencyInjection later reads the
        // code through the Language navigation, not through LanguageId.
        if (posConfig.LanguageId != posConfiguation.LanguageId)
        {
            posConfig.Language = posConfiguation.Language;
            posConfig.LanguageId = posConfiguation.LanguageId;
            changed = true;
        }
        if (posConfig.CodeAndMakers != posConfiguation.CodeAndMakers)
        {
            posConfig.CodeAndMakers = posConfiguation.CodeAndMakers;
            changed = true;
        }
        if (posConfig.Damages != posConfiguation.Damages)
        {
            posConfig.Damages = posConfiguation.Damages;
            changed = true;
        }
        if (posConfig.LiveTicker != posConfiguation.LiveTicker)
        {
            posConfig.LiveTicker = posConfiguation.LiveTicker;
            changed = true;
        }
        if (posConfig.LiveTickerMyOrders != posConfiguation.LiveTickerMyOrders)
        {
            posConfig.LiveTickerMyOrders = posConfiguation.LiveTickerMyOrders;
            changed = true;
        }
        if (posConfig.IncludeBankAmountHandouts != posConfiguation.IncludeBankAmountHandouts)
        {
            posConfig.IncludeBankAmountHandouts = posConfiguation.IncludeBankAmountHandouts;
            changed = true;
        }
        if (posConfig.PrintQuantityOnTheLeftSide != posConfiguation.PrintQuantityOnTheLeftSide)
        {
            posConfig.PrintQuantityOnTheLeftSide = posConfiguation.PrintQuantityOnTheLeftSide;
            changed = true;
        }
        if (posConfig.DisableOrderComments != posConfiguation.DisableOrderComments)
        {
            posConfig.DisableOrderComments = posConfiguation.DisableOrderComments;
            changed = true;
        }
        if (posConfig.FreePaymentConfirmation != posConfiguation.FreePaymentConfirmation)
        {
            posConfig.FreePaymentConfirmation = posConfiguation.FreePaymentConfirmation;
            changed = true;
        }
        if (posConfig.HasDisplays != posConfiguation.HasDisplays)
        {
            posConfig.HasDisplays = posConfiguation.HasDisplays;
            changed = true;
        }
        if (posConfig.OnlyFiscal != posConfiguation.OnlyFiscal)
        {
            posConfig.OnlyFiscal = posConfiguation.OnlyFiscal;
            changed = true;
        }
        if (posConfig.IsService != posConfiguation.IsService)
        {
            posConfig.IsService = posConfiguation.IsService;
            changed = true;
        }
        if (posConfig.TwilioSID != posConfiguation.TwilioSID)
        {
            posConfig.TwilioSID = posConfiguation.TwilioSID;
            changed = true;
        }
        if (posConfig.TwilioSecret != posConfiguation.TwilioSecret)
        {
            posConfig.TwilioSecret = posConfiguation.TwilioSecret;
            changed = true;
        }
        if (posConfig.TwilioNumber != posConfiguation.TwilioNumber)
        {
            posConfig.TwilioNumber = posConfiguation.TwilioNumber;
            changed = true;
        }
        if (posConfig.ServiceClient != posConfiguation.ServiceClient)
        {
            posConfig.ServiceClient = posConfiguation.ServiceClient;
            changed = true;
        }
        if (posConfig.ShowAllTableTotals != posConfiguation.ShowAllTableTotals)
        {
            posConfig.ShowAllTableTotals = posConfiguation.ShowAllTableTotals;
            changed = true;
        }
        if (posConfig.DirectOnlyFiscal != posConfiguation.DirectOnlyFiscal)
        {
            posConfig.DirectOnlyFiscal = posConfiguation.DirectOnlyFiscal;
            changed = true;
        }
        if (posConfig.SearchClientCards != posConfiguation.SearchClientCards)
        {
            posConfig.SearchClientCards = posConfiguation.SearchClientCards;
            changed = true;
        }
        if (posConfig.EmployeeClocktimeProductSales != posConfiguation.EmployeeClocktimeProductSales)
        {
            posConfig.EmployeeClocktimeProductSales = posConfiguation.EmployeeClocktimeProductSales;
            changed = true;
        }
        if (posConfig.BaseUrl != posConfiguation.BaseUrl)
        {
            posConfig.BaseUrl = posConfiguation.BaseUrl;
            changed = true;
        }
        // MacKey is stored encrypted. The comparison is between the stored, already encrypted text
        // and the incoming value. A caller that sends back the stored text therefore leaves it
        // untouched, while any other non-blank text is encrypted through the PayseraAPI helper
        // before it is stored. A null or blank incoming key is stored exactly as given.
        if (posConfig.MacKey != posConfiguation.MacKey)
        {
            posConfig.MacKey = string.IsNullOrWhiteSpace(posConfiguation.MacKey) ? posConfiguation.MacKey : PayseraAPI.Instance().encrypt(posConfiguation.MacKey);
            changed = true;
        }
        if (posConfig.MacId != posConfiguation.MacId)
        {
            posConfig.MacId = posConfiguation.MacId;
            changed = true;
        }
        if (posConfig.GenericIdentifier != posConfiguation.GenericIdentifier)
        {
            posConfig.GenericIdentifier = posConfiguation.GenericIdentifier;
            changed = true;
        }

        ///Swinto
        if (posConfig.SwintoBaseUrl != posConfiguation.SwintoBaseUrl)
        {
            posConfig.SwintoBaseUrl = posConfiguation.SwintoBaseUrl;
            changed = true;
        }
        if (posConfig.SwintoClientId != posConfiguation.SwintoClientId)
        {
            posConfig.SwintoClientId = posConfiguation.SwintoClientId;
            changed = true;
        }
        // SwintoSecret follows the MacKey rule, using the SwintoAPI helper. Sending back the
        // stored text keeps it, a blank value is stored as given, and anything else is encrypted
        // first.
        if (posConfig.SwintoSecret != posConfiguation.SwintoSecret)
        {
            posConfig.SwintoSecret = string.IsNullOrWhiteSpace(posConfiguation.SwintoSecret) ? posConfiguation.SwintoSecret : SwintoAPI.Instance().encrypt(posConfiguation.SwintoSecret);
            changed = true;
        }

        if (posConfig.SwintoGenericId != posConfiguation.SwintoGenericId)
        {
            posConfig.SwintoGenericId = posConfiguation.SwintoGenericId;
            changed = true;
        }
        if (posConfig.SwintoAuthBaseUrl != posConfiguation.SwintoAuthBaseUrl)
        {
            posConfig.SwintoAuthBaseUrl = posConfiguation.SwintoAuthBaseUrl;
            changed = true;
        }

        // The spot lookup runs on every Update in which all four incoming connection values are
        // non-blank, even if none of them changed, and it always sets changed, so such a call
        // always saves. It must come after the MacKey block, because it reads posConfig.MacKey
        // after that block may have replaced it.
        if (!string.IsNullOrWhiteSpace(posConfiguation.MacId)
            && !string.IsNullOrWhiteSpace(posConfiguation.MacKey)
            && !string.IsNullOrWhiteSpace(posConfiguation.BaseUrl)
            && !string.IsNullOrWhiteSpace(posConfiguation.GenericIdentifier))
        {
            // The key passed on is always in encrypted form. For a newly typed key K, the block
            // above stored encrypt(K), so the stored value no longer equals K and K is encrypted
            // again here. For an unchanged key, the incoming value already equals the stored
            // encrypted text and is passed as it is. The lookup result for GenericIdentifier
            // becomes GenericSpotId.
            posConfig.GenericSpotId = PayseraAPI.Instance(posConfiguation.MacId, (posConfig.MacKey != posConfiguation.MacKey) ? PayseraAPI.Instance().encrypt(posConfiguation.MacKey) : posConfiguation.MacKey, posConfiguation.BaseUrl, null)
                .getSpotInfo(posConfiguation.GenericIdentifier);
            changed = true;
        }

        // From here on the blocks are plain copies again. Their position after the spot lookup has
        // no bearing on it, since the lookup reads none of these fields.
        if (posConfig.OrderTotalNonFiscalOptional != posConfiguation.OrderTotalNonFiscalOptional)
        {
            posConfig.OrderTotalNonFiscalOptional = posConfiguation.OrderTotalNonFiscalOptional;
            changed = true;
        }

        if (posConfig.LiveTickerNoActions != posConfiguation.LiveTickerNoActions)
        {
            posConfig.LiveTickerNoActions = posConfiguation.LiveTickerNoActions;
            changed = true;
        }

        if (posConfig.WaiterSelfHandouts != posConfiguation.WaiterSelfHandouts)
        {
            posConfig.WaiterSelfHandouts = posConfiguation.WaiterSelfHandouts;
            changed = true;
        }

        if (posConfig.CourseSpliters != posConfiguation.CourseSpliters)
        {
            posConfig.CourseSpliters = posConfiguation.CourseSpliters;
            changed = true;
        }

        if (posConfig.MobileHideTotal != posConfiguation.MobileHideTotal)
        {
            posConfig.MobileHideTotal = posConfiguation.MobileHideTotal;
            changed = true;
        }

        if (posConfig.PriceList != posConfiguation.PriceList)
        {
            posConfig.PriceList = posConfiguation.PriceList;
            changed = true;
        }

        if (posConfig.ReservationDuration != posConfiguation.ReservationDuration)
        {
            posConfig.ReservationDuration = posConfiguation.ReservationDuration;
            changed = true;
        }

        if (posConfig.FiscalExtraMessage != posConfiguation.FiscalExtraMessage)
        {
            posConfig.FiscalExtraMessage = posConfiguation.FiscalExtraMessage;
            changed = true;
        }

        if (posConfig.CurrencyExchange != posConfiguation.CurrencyExchange)
        {
            posConfig.CurrencyExchange = posConfiguation.CurrencyExchange;
            changed = true;
        }

        if (posConfig.CardPaymentFee != posConfiguation.CardPaymentFee)
        {
            posConfig.CardPaymentFee = posConfiguation.CardPaymentFee;
            changed = true;
        }

        if (posConfig.FreePaymentWithFiscal != posConfiguation.FreePaymentWithFiscal)
        {
            posConfig.FreePaymentWithFiscal = posConfiguation.FreePaymentWithFiscal;
            changed = true;
        }

        // This is the single write for the whole merge. Returning posConfig lets callers see the
        // stored encrypted secrets and the computed GenericSpotId instead of what they sent.
        if (changed)
            _repository.Update(posConfig);
        return posConfig;
    }

    /// <summary>
    /// Builds a new two-entry map on each call. IP holds the local IPv4 addresses joined by
    /// semicolons, and POSID is added with no content.
    /// </summary>
    public Dictionary<string, string> GetPOSConfigValues()
    {
        var posConfig = new Dictionary<string, string>();
        string strHostName = Dns.GetHostName();
        // GetIPAddress already returns a string, so ToString passes it through unchanged.
        posConfig.Add("IP", GetIPAddress(strHostName).ToString());
        posConfig.Add("POSID", "");
        return posConfig;
    }

    public string GetIPAddress(string hostName)
    {
        var ips = Dns.GetHostEntry(Dns.GetHostName()).AddressList.Where(x => x.AddressFamily == AddressFamily.InterNetwork).Select(g => g.ToString()).ToList();
        return string.Join(';', ips);
    }

    /// <summary>
    /// All the work happens in the printer service's SetFiscalPrintersAndLanguage; this method adds
    /// no steps of its own.
    /// </summary>
    public void SetConfigCountryAndPrintersAndLanguage()
    {
        _printerService.SetFiscalPrintersAndLanguage();
    }

    /// <summary>
    /// Returns the repository's search result as it is; any filtering or query execution depends on
    /// that repository.
    /// </summary>
    public IEnumerable<Language> GetLanguages() => _languageRepository.Search();

    /// <summary>
    /// Copies the automatic-closing flag, the closing time, and the language and country codes from
    /// the stored row into the shared PosConfig. Update never touches PosConfig, so this must be
    /// called afterwards for edited values to reach it.
    /// </summary>
    public void setConfigToDepencyInjection()
    {
        var posConfiguration = Details();
        

        // A stored null counts as true here, so only an explicitly stored false turns automatic
        // closing off.
        if (posConfiguration.CloseSalesDayAutomatically != null)
        {
            _posConfig.AutomaticallyCloseOrder = posConfiguration.CloseSalesDayAutomatically;
        }
        else
        {
            _posConfig.AutomaticallyCloseOrder = true;
        }
        // When no time is stored, PosConfig keeps whatever ClosedTime it already had; the value is
        // not cleared.
        if (posConfiguration.ClosedTime != null)
        {
            _posConfig.ClosedTime = posConfiguration.ClosedTime.Value;
        }
        // Language and Country come from the navigations that Details loaded. If either is null,
        // the matching code in PosConfig is left as it was.
        if (posConfiguration?.Language != null)
        {
            _posConfig.LanguageCode = posConfiguration.Language.Code;
        }
        if (posConfiguration?.Country != null)
        {
            // The country code is lowercased before it is stored, so "DE" becomes "de".
            _posConfig.CountryCode = posConfiguration.Country.Code.ToLower(); 
        }
    }

    //license
    public IEnumerable<LicenceInfo> GetSubscriptions()
    {
        // Licence records come straight from the configuration repository, with no filtering here.
        return _repository.GetSubscriptions();
    }
    /// <summary>
    /// Returns the repository's result as it is; this method adds no validation or conversion of
    /// the licence.
    /// </summary>
    public bool SaveLicense(LicenceInfo license)
    {
        return _repository.SaveLicense(license);
    }
}
