/*
 * Exposes the point-of-sale reporting queries as authenticated HTTP endpoints under api/reports.
 * Each action reads its filters from route segments, plus a JSON body of product ids for the two
 * product sales POSTs. It passes them in one call to the injected report service and returns that
 * result for MVC to serialize. Many reports come as a pair: a list action that takes a pagination
 * value, and a totals action with the same filters minus pagination. Clients send matching filters
 * to both to fill one screen. The controller holds no per-request state, only the two references
 * set in its constructor.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Controllers
{
    /// <summary>
    /// Every template below is appended to this prefix. The class-level Authorize attribute applies
    /// to every action, because none of them opts out.
    /// </summary>
    [Route("api/reports")]
    [Authorize]
    public class PosReportsController : Controller
    {
        /// <summary>
        /// All filtering, paging and summing happen behind this interface. Each action makes
        /// exactly one call into it and adds no logic of its own.
        /// </summary>
        private readonly IReportService _service;
        private readonly IMapper _mapper;

        /// <summary>
        /// Both references are supplied by dependency injection. They are only assigned here and
        /// are never reassigned afterwards.
        /// </summary>
        public PosReportsController(IMapper mapper, IReportService service)
        {
            _mapper = mapper;
            _service = service;
        }

        /// <summary>
        /// Every placeholder in the template is required, so a client must send all eight segments
        /// even when a filter is unused. Only fromDate carries FromRoute. The other parameters
        /// still bind from route values because their names match the placeholders. Dates cannot
        /// contain '/', because that would split the segment.
        /// </summary>
        [HttpGet("sales/{fromDate}/{toDate}/{employeeId}/{paymentMethod}/{deliveryType}/{paginationValue}/{searchValue}/{salesDayFilter}")]
        public List<SalesOrderPaymentModelReport> SalesReport(
            [FromRoute] DateTime fromDate,
            DateTime toDate,
            Guid employeeId,
            PaymentMethod? paymentMethod,
            DeliveryType? deliveryType,
            DateTime? paginationValue,
            string searchValue,
            bool salesDayFilter)
        {
            // The service takes employeeId first and the dates after the enum filters, which
            // differs from the action's order. fromDate and toDate are both DateTime, so swapping
            // them would compile and silently invert the range.
            return _service.SalesReport(employeeId, paymentMethod, deliveryType, fromDate, toDate, paginationValue, searchValue, salesDayFilter);
        }

        /// <summary>
        /// Uses the same filters as SalesReport without paginationValue, so the totals cannot be
        /// limited to one page. This template also has eight segments after sales. Its trailing
        /// literal totals outranks the list action's salesDayFilter parameter, so such requests
        /// reach this action.
        /// </summary>
        [HttpGet("sales/{fromDate}/{toDate}/{employeeId}/{paymentMethod}/{deliveryType}/{searchValue}/{salesDayFilter}/totals")]
        public SalesOrderPaymentTotalsModelReport SalesReportTotals(
            [FromRoute] DateTime fromDate,
            DateTime toDate,
            Guid employeeId,
            PaymentMethod? paymentMethod,
            DeliveryType? deliveryType,
            string searchValue,
            bool salesDayFilter)
        {
            // The final false is the only difference from SalesReportCountTotal, which passes true
            // to the same service method. What the flag changes is decided inside the service.
            return _service.SalesReportTotals(employeeId, paymentMethod, deliveryType, fromDate, toDate, searchValue, salesDayFilter, false);
        }

        /// <summary>
        /// Has nine segments after sales and ends in the literal pair count/total, so it cannot
        /// match the eight-segment sales templates.
        /// </summary>
        [HttpGet("sales/{fromDate}/{toDate}/{employeeId}/{paymentMethod}/{deliveryType}/{searchValue}/{salesDayFilter}/count/total")]
        public SalesOrderPaymentTotalsModelReport SalesReportCountTotal(
            [FromRoute] DateTime fromDate,
            DateTime toDate,
            Guid employeeId,
            PaymentMethod? paymentMethod,
            DeliveryType? deliveryType,
            string searchValue,
            bool salesDayFilter)
        {
            return _service.SalesReportTotals(employeeId, paymentMethod, deliveryType, fromDate, toDate, searchValue, salesDayFilter, true);
        }

        /// <summary>
        /// Takes only the order id, so the returned item lines do not depend on the date or filter
        /// segments used for the list.
        /// </summary>
        [HttpGet("sales/items/{salesOrderId}")]
        public List<SalesOrderPaymentItemModelReport> SalesItemsReport([FromRoute] Guid salesOrderId)
        {
            return _service.SalesReportItems(salesOrderId);
        }

        /// <summary>
        /// This is POST because the list of specific product ids travels in the JSON body, while
        /// the other eleven inputs are route segments. paginationValue is an int here, whereas the
        /// sales list uses a DateTime, so clients must send a number for this report.
        /// </summary>
        [HttpPost("product/sales/{fromDate}/{toDate}/{productId}/{categoryType}/{categoryId}/{filterPayment}/{paginationValue}/{searchValue}/{salesDayFilter}/{aggregate}/{employeeId}")]
        public List<ProductSalesReportModel> ProductSalesReport(
            [FromRoute] DateTime fromDate,
            DateTime toDate,
            Guid? productId,
            int? categoryType,
            Guid? categoryId,
            int? filterPayment,
            int? paginationValue,
            string searchValue,
            bool salesDayFilter,
            bool aggregate,
            Guid? employeeId,
            [FromBody] List<Guid> specificProducts)
        {
            // specificProducts sits between searchValue and filterPayment in this call, unlike in
            // the action and the route. Neighbouring arguments share types (int?, Guid?, bool), so
            // a reordering mistake would still compile.
            return _service.ProductSalesReport(fromDate, toDate, productId, categoryType, categoryId, paginationValue, searchValue, specificProducts, filterPayment, salesDayFilter, aggregate, employeeId);
        }


        /// <summary>
        /// The graph variant drops productId, pagination, search and aggregate, and ends in the
        /// literal graph. Parameters are declared in a different order than the template, which is
        /// harmless because binding matches them by name.
        /// </summary>
        [HttpPost("product/sales/{fromDate}/{toDate}/{categoryType}/{categoryId}/{filterPayment}/{salesDayFilter}/{employeeId}/graph")]
        public ProductSalesValuesReport ProductSalesGraph(
            [FromRoute] DateTime fromDate,
            DateTime toDate,
            [FromBody] List<Guid> specificProducts,
            [FromRoute] int? categoryType,
            [FromRoute] Guid? categoryId,
            [FromRoute] int? filterPayment,
            bool salesDayFilter,
            Guid? employeeId)
        {
            return _service.ProductSalesGraph(fromDate, toDate, specificProducts, categoryType, categoryId, filterPayment, salesDayFilter, employeeId);
        }

        /// <summary>
        /// filterWithoutPayment and salesDayFilter are forwarded unchanged. How they narrow the set
        /// of orders is decided by the service.
        /// </summary>
        [HttpGet("product/hourlySales/{fromDate}/{toDate}/{productId}/{categoryId}/{paginationValue}/{searchValue}/{filterWithoutPayment}/{salesDayFilter}")]
        public List<ProductHourlySalesReportModel> ProductHourlySalesReport([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, Guid? categoryId, int? paginationValue, string searchValue, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _service.ProductHourlySalesReport(fromDate, toDate, productId, categoryId, paginationValue, searchValue, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// The chart counterpart of the hourly list. It takes the same filters minus pagination and
        /// search, so the chart covers every product the filters select, not only the current page
        /// or the search matches.
        /// </summary>
        [HttpGet("product/hourlySales/{fromDate}/{toDate}/{productId}/{categoryId}/{filterWithoutPayment}/{salesDayFilter}/graph")]
        public ProductHourlySalesGraphModel ProductHourlySalesGraph([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, Guid? categoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _service.ProductHourlySalesGraph(fromDate, toDate, productId, categoryId, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// Has the same segment layout as the hourlySales list and differs only in its literal
        /// second segment, so the two report families cannot capture each other's requests.
        /// </summary>
        [HttpGet("product/betweenHoursSales/{fromDate}/{toDate}/{productId}/{categoryId}/{paginationValue}/{searchValue}/{filterWithoutPayment}/{salesDayFilter}")]
        public List<ProductBetweenHoursSalesReportModel> GetProductBetweenHoursSalesReport([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, Guid? categoryId, int? paginationValue, string searchValue, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _service.GetProductBetweenHoursSalesReport(fromDate, toDate, productId, categoryId, paginationValue, searchValue, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// Ends in the literal totals and omits pagination and search, so the totals cover the
        /// whole filtered period even when the list is searched.
        /// </summary>
        [HttpGet("product/betweenHoursSales/{fromDate}/{toDate}/{productId}/{categoryId}/{filterWithoutPayment}/{salesDayFilter}/totals")]
        public ProductBetweenHoursSalesReportTotalsModel GetProductBetweenHoursSalesReportTotals([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, Guid? categoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _service.GetProductBetweenHoursSalesReportTotals(fromDate, toDate, productId, categoryId, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// Here the pagination value is a DateTime?, like the sales list and unlike the product
        /// reports, which use an int.
        /// </summary>
        [HttpGet("purchases/{fromDate}/{toDate}/{vendorId}/{paginationValue}/{searchValue}")]
        public List<VendorPurchasesReportModel> VendorPurchasesReports([FromRoute]DateTime fromDate, DateTime toDate, Guid? vendorId, DateTime? paginationValue, string searchValue)
        {
            return _service.VendorPurchasesReport(fromDate, toDate, vendorId, paginationValue, searchValue);
        }

        /// <summary>
        /// The totals template keeps searchValue but drops vendor pagination. Its literal totals at
        /// the end separates it from the five-parameter list route.
        /// </summary>
        [HttpGet("purchases/{fromDate}/{toDate}/{vendorId}/{searchValue}/totals")]
        public VendorPurchasesReportTotalsModel VendorPurchasesReportTotals([FromRoute] DateTime fromDate, DateTime toDate, Guid? vendorId, string searchValue)
        {
            return _service.VendorPurchasesReportTotals(fromDate, toDate, vendorId, searchValue);
        }

        /// <summary>
        /// Has a literal items segment before the id, so it does not conflict with the purchases
        /// list templates.
        /// </summary>
        [HttpGet("purchases/items/{vendorPurchaseId}")]
        public List<VendorPurchasesItemsReportModel> VendorPurchasesItemsReports([FromRoute] Guid vendorPurchaseId)
        {
            return _service.VendorPurchasesReportItems(vendorPurchaseId);
        }

        /// <summary>
        /// The parameter names are capitalised while the placeholders are not. Binding still works
        /// because route values are matched without regard to case, and nothing here uses an
        /// explicit FromRoute.
        /// </summary>
        [HttpGet("purchases/products/{startDate}/{endDate}/{vendorId}")]
        public List<ProductPurchaseReportModel> GetPurchaseProductsReport(DateTime StartDate, DateTime EndDate, Guid? VendorId)
        {
            return _service.GetPurchaseProductsReport(StartDate, EndDate, VendorId);
        }

        /// <summary>
        /// stock/changes/... also has three segments after stock, like StockReport. Its literal
        /// changes beats the toDate parameter, so these requests stay here.
        /// </summary>
        [HttpGet("stock/changes/{fromDate}/{toDate}/{paginationValue}/{searchValue}")]
        public List<StockChangesReportModel> StockChangesReport([FromRoute] DateTime fromDate, DateTime toDate, DateTime? paginationValue, string searchValue)
        {
            return _service.StockChangesReport(fromDate, toDate, paginationValue, searchValue);
        }

        /// <summary>
        /// This route, stock/changes/items/{id}, has three segments after stock, like
        /// stock/{toDate}/{paginationValue}/{searchValue}. The leading literal again takes
        /// precedence over the toDate parameter.
        /// </summary>
        [HttpGet("stock/changes/items/{stockChangeId}")]
        public List<StockChangesItemsReportModel> StockChangesReportItems([FromRoute] Guid stockChangeId)
        {
            return _service.StockChangesReportItems(stockChangeId);
        }

        /// <summary>
        /// type is an int? passed straight to the service. What each number selects is defined by
        /// the service.
        /// </summary>
        [HttpGet("handouts/{fromDate}/{toDate}/{type}/{paginationValue}/{searchValue}")]
        public List<HandoutsReportModel> HandoutsReport([FromRoute] DateTime fromDate, DateTime toDate, int? type, DateTime? paginationValue, string searchValue)
        {
            return _service.HandoutsReport(fromDate, toDate, type, paginationValue, searchValue);
        }

        /// <summary>
        /// Takes the same filters as HandoutsReport except pagination, so the totals span every
        /// page of the list.
        /// </summary>
        [HttpGet("handouts/{fromDate}/{toDate}/{type}/{searchValue}/totals")]
        public HandoutsReportTotalsModel HandoutsReportTotals([FromRoute] DateTime fromDate, DateTime toDate, int? type, string searchValue)
        {
            return _service.HandoutsReportTotals(fromDate, toDate, type, searchValue);
        }

        /// <summary>
        /// Unlike most reports, this one has only an end date. The pagination value is an int, so
        /// clients send a number rather than a date.
        /// </summary>
        [HttpGet("stock/{toDate}/{paginationValue}/{searchValue}")]
        public List<StocksReportModel> StockReport([FromRoute] DateTime toDate, int? paginationValue, string searchValue)
        {
            return _service.StockReport(toDate, paginationValue, searchValue);
        }

        /// <summary>
        /// stock/threshold/graph would also fit this template. The literal threshold in the first
        /// segment takes precedence, so that request goes to the threshold action.
        /// </summary>
        [HttpGet("stock/{toDate}/graph")]
        public List<StockGraphModel> StockGraph([FromRoute] DateTime toDate)
        {
            return _service.StockGraph(toDate);
        }

        /// <summary>
        /// Takes no pagination or search and has no totals companion. The whole result comes back
        /// in one call.
        /// </summary>
        [HttpGet("employees/{fromDate}/{toDate}/{employeeId}/{salesDayFilter}")]
        public List<EmployeesReportModel> EmployeesReport([FromRoute] DateTime fromDate, DateTime toDate, Guid? employeeId, bool salesDayFilter)
        {
            return _service.EmployeesReport(fromDate, toDate, employeeId, salesDayFilter);
        }

        /// <summary>
        /// PaginationValue and SearchValue are capitalised unlike their placeholders. Binding still
        /// matches them because route value lookup ignores case.
        /// </summary>
        [HttpGet("delivery/{fromDate}/{toDate}/{employeeId}/{deliveryCompleted}/{paginationValue}/{searchValue}/{salesDayFilter}")]
        public List<DeliveryReportModel> DeliveryReport([FromRoute] DateTime fromDate, DateTime toDate, Guid? employeeId, bool? deliveryCompleted, DateTime? PaginationValue,
            string SearchValue, bool salesDayFilter)
        {
            // deliveryCompleted is a bool?, so the service can distinguish a missing value from
            // true or false. The meaning of null is set inside the service.
            return _service.DeliveryReport(fromDate, toDate, employeeId, deliveryCompleted, PaginationValue, SearchValue, salesDayFilter);
        }

        /// <summary>
        /// Takes the same filters as DeliveryReport minus pagination, so the totals are not limited
        /// to one page.
        /// </summary>
        [HttpGet("delivery/{fromDate}/{toDate}/{employeeId}/{deliveryCompleted}/{searchValue}/{salesDayFilter}/totals")]
        public DeliveryReportTotalsModel DeliveryReportTotals([FromRoute] DateTime fromDate, DateTime toDate, Guid? employeeId, bool? deliveryCompleted,
            string searchValue, bool salesDayFilter)
        {
            return _service.DeliveryReportTotals(fromDate, toDate, employeeId, deliveryCompleted, searchValue, salesDayFilter);
        }

        /// <summary>
        /// Reuses ProductSalesReportModel as its row type. paginationValue is an int, as in the
        /// other product sales reports.
        /// </summary>
        [HttpGet("product/sales/compoundItems/{fromDate}/{toDate}/{productId}/{paginationValue}/{salesDayFilter}/{issuedFiscal}")]
        public List<ProductSalesReportModel> GetProductCompoundItems([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, int? paginationValue, bool salesDayFilter, bool? issuedFiscal)
        {
            return _service.GetProductCompoundItems(fromDate, toDate, productId, paginationValue, salesDayFilter, issuedFiscal);
        }

        /// <summary>
        /// showDetailed appears only in this list. The totals action below takes the rest of the
        /// same filters.
        /// </summary>
        [HttpGet("sales/client/{fromDate}/{toDate}/{clientId}/{showDetailed}/{showAll}/{paginationValue}/{searchValue}/{salesDayFilter}")]
        public List<ClientCardReport> GetClientCardSalesReport([FromRoute] DateTime fromDate, DateTime toDate, Guid? clientId, bool showDetailed, 
            bool showAll, DateTime? paginationValue, string searchValue, bool salesDayFilter)
        {
            // clientId moves to the first argument here while the action declares it third. The
            // dates keep their relative order.
            return _service.GetClientCardSalesReport(clientId, fromDate, toDate, showDetailed, showAll, paginationValue, searchValue, salesDayFilter);
        }

        /// <summary>
        /// Unlike most totals actions, this one takes paginationValue. The service therefore
        /// receives it and can scope the totals with it.
        /// </summary>
        [HttpGet("sales/client/total/{fromDate}/{toDate}/{clientId}/{showAll}/{paginationValue}/{searchValue}/{salesDayFilter}")]
        public ClientCardTotalReport GetClientCardTotalReport([FromRoute] DateTime fromDate, DateTime toDate, Guid? clientId,
            bool showAll, DateTime? paginationValue, string searchValue, bool salesDayFilter)
        {
            return _service.GetClientCardReportTotals(clientId, fromDate, toDate, showAll, paginationValue, searchValue, salesDayFilter);
        }

        /// <summary>
        /// Shares the row and totals types with the sales report. The last argument is fixed to
        /// true, so clients cannot change it.
        /// </summary>
        [HttpGet("damages/{fromDate}/{toDate}/{employeeId}/{paginationValue}/{searchValue}/{salesDayFilter}")]
        public List<SalesOrderPaymentModelReport> DamagesReport([FromRoute] DateTime fromDate, DateTime toDate, Guid employeeId,
            DateTime? paginationValue, string searchValue, bool salesDayFilter)
        {
            return _service.GetDamagesReport(employeeId, fromDate, toDate, paginationValue, searchValue, salesDayFilter, true);
        }

        /// <summary>
        /// Omits pagination, so the totals cover all damage rows the other filters select.
        /// </summary>
        [HttpGet("damages/{fromDate}/{toDate}/{employeeId}/{searchValue}/{salesDayFilter}/totals")]
        public SalesOrderPaymentTotalsModelReport DamagesReportTotals([FromRoute] DateTime fromDate, DateTime toDate, Guid employeeId, string searchValue, bool salesDayFilter)
        {
            return _service.GetDamagesReportTotals(employeeId, fromDate, toDate, searchValue, salesDayFilter);
        }

        /// <summary>
        /// Has no pagination or search, so the whole category breakdown is returned at once.
        /// </summary>
        [HttpGet("salesByCategory/{fromDate}/{toDate}/{categoryId}/{salesDayFilter}")]
        public List<SalesByCategoryReportModel> SalesReporByCategory([FromRoute] DateTime fromDate, DateTime toDate, Guid? categoryId,
            bool salesDayFilter)
        {
            return _service.SalesReporByCategory(fromDate, toDate, categoryId, salesDayFilter);
        }


        /// <summary>
        /// Returns object, so the response body is shaped by whatever runtime type the service
        /// returns rather than by a declared model.
        /// </summary>
        [HttpGet("salesByCategoryTotal/{fromDate}/{toDate}/{categoryId}/{salesDayFilter}")]
        public object SalesReporByCategoryTotal([FromRoute] DateTime fromDate, DateTime toDate, Guid? categoryId, bool salesDayFilter)
        {
            return _service.SalesReporByCategoryTotal(fromDate, toDate, categoryId, salesDayFilter);
        }

        /// <summary>
        /// Has no searchValue segment, unlike the sales and damages lists. The trailing true is
        /// fixed, as in DamagesReport.
        /// </summary>
        [HttpGet("staff/{fromDate}/{toDate}/{employeeId}/{paginationValue}/{salesDayFilter}")]
        public List<SalesOrderPaymentModelReport> StaffReport([FromRoute] DateTime fromDate, DateTime toDate, Guid employeeId,
            DateTime? paginationValue, bool salesDayFilter)
        {
            return _service.GetStaffReport(employeeId, fromDate, toDate, paginationValue, salesDayFilter, true);
        }

        /// <summary>
        /// Ends in the literal totals and drops pagination. The remaining filters match the staff
        /// list.
        /// </summary>
        [HttpGet("staff/{fromDate}/{toDate}/{employeeId}/{salesDayFilter}/totals")]
        public SalesOrderPaymentTotalsModelReport StaffReportTotals([FromRoute] DateTime fromDate, DateTime toDate, Guid employeeId,
             bool salesDayFilter)
        {
            return _service.GetStaffReportTotals(employeeId, fromDate, toDate, salesDayFilter);
        }

        /// <summary>
        /// Mirrors the by-category pair, with makerId as the optional filter.
        /// </summary>
        [HttpGet("salesByMaker/{fromDate}/{toDate}/{makerId}/{salesDayFilter}")]
        public List<SalesByMakerReportModel> SalesByMakerReport([FromRoute] DateTime fromDate, DateTime toDate, Guid? makerId,
            bool salesDayFilter)
        {
           return _service.SalesByMakerReport(fromDate, toDate, makerId, salesDayFilter);
        }

        /// <summary>
        /// Like the category total, this returns object, so its JSON shape is defined by the
        /// service's runtime result.
        /// </summary>
        [HttpGet("salesByMakerTotal/{fromDate}/{toDate}/{makerId}/{salesDayFilter}")]
        public object SalesByMakerReportTotal([FromRoute] DateTime fromDate, DateTime toDate, Guid? makerId, bool salesDayFilter)
        {
            return _service.SalesByMakerReportTotal(fromDate, toDate, makerId, salesDayFilter);
        }

        /// <summary>
        /// Both dates are nullable, so a segment that does not convert to a DateTime can still
        /// reach the service as null rather than a value.
        /// </summary>
        [HttpGet("deliveryClients/{fromDate}/{toDate}/{name}")]
        public List<DeliveryClientReportModel> GetDeliveryClientsReport([FromRoute] DateTime? fromDate, DateTime? toDate, string name)
        {
           return _service.GetDeliveryClientsReport(fromDate, toDate, name);
        }

        /// <summary>
        /// Has only nullable dates and no pagination. The full list for the period is returned in
        /// one response.
        /// </summary>
        [HttpGet("salesBook/{fromDate}/{toDate}")]
        public List<SalesBookReportModel> SalesBookReport([FromRoute] DateTime? fromDate, DateTime? toDate)
        {
            return _service.SalesBookReport(fromDate, toDate);
        }

        /// <summary>
        /// Takes the same two nullable dates as the sales book.
        /// </summary>
        [HttpGet("purchaseBook/{fromDate}/{toDate}")]
        public List<PurchaseBookReportModel> PurchaseBookReport([FromRoute] DateTime? fromDate, DateTime? toDate)
        {
            return _service.PurchaseBookReport(fromDate, toDate);
        }

        /// <summary>
        /// This method shares its name with the purchase book action, but it has a different
        /// parameter list and its own route. It is selected by route, and the name carries no
        /// meaning here.
        /// </summary>
        [HttpGet("stock/threshold/{byCount}")]
        public object PurchaseBookReport([FromRoute] bool byCount)
        {
            return _service.StockReportThreshold(byCount);
        }

        /// <summary>
        /// The offset is nullable, so the service receives null when binding yields no number. How
        /// null is treated is decided by the service.
        /// </summary>
        [HttpGet("product/transactions/{ProductId}/{offset}")]
        public ProductTransactionsResultModel ProductTransactions([FromRoute] Guid ProductId, [FromRoute] int? offset)
        {
            return _service.ProductTransactions(ProductId, offset);
        }

        /// <summary>
        /// Each parameter is explicitly FromRoute. The literal period in the third segment keeps
        /// this six-segment route apart from the four-segment transactions route.
        /// </summary>
        [HttpGet("product/transactions/period/{ProductId}/{fromDate}/{toDate}/{offset}")]
        public ProductTransactionsResultModel ProductTransactionsPeriod([FromRoute] Guid ProductId, [FromRoute] DateTime fromDate, [FromRoute] DateTime toDate, [FromRoute] int? offset)
        {
            return _service.ProductTransactionsPeriod(ProductId, fromDate, toDate, offset, true);
        }

        /// <summary>
        /// startDate, endDate and clientId are explicitly FromRoute. paginationValue binds by name
        /// from its placeholder like the other actions.
        /// </summary>
        [HttpGet("regular/invoices/{startDate}/{endDate}/{clientId}/{paginationValue}")]
        public List<RegularInvoiceClientsReportModel> GetRegularInvoiceClientReport([FromRoute] DateTime startDate, [FromRoute] DateTime endDate, [FromRoute] Guid? clientId, DateTime? paginationValue)
        {
            return _service.GetRegularInvoiceClientReport(startDate, endDate, clientId, paginationValue);
        }

        /// <summary>
        /// Drops paginationValue, so the total spans every invoice the date and client filters
        /// select.
        /// </summary>
        [HttpGet("regular/invoices/total/{startDate}/{endDate}/{clientId}")]
        public SalesOrderPaymentTotalsModelReport GetRegularInvoiceClientReportTotal([FromRoute] DateTime startDate, [FromRoute] DateTime endDate, [FromRoute] Guid? clientId)
        {
            return _service.GetRegularInvoiceClientReportTotal(startDate, endDate, clientId);
        }

        /// <summary>
        /// Uses the same date, client and pagination segments as the invoice client list. It sits
        /// under the extra literals products/byClient.
        /// </summary>
        [HttpGet("regular/invoices/products/byClient/{startDate}/{endDate}/{clientId}/{paginationValue}")]
        public List<RegularInvoiceProductsByClientReportModel> GetRegularInvoiceProductsByClientReport([FromRoute] DateTime startDate, [FromRoute] DateTime endDate, [FromRoute] Guid? clientId, DateTime? paginationValue)
        {
            return _service.GetRegularInvoiceProductsByClientReport(startDate, endDate, clientId, paginationValue);
        }
        /// <summary>
        /// An overload of SalesReport told apart by route. It has eight segments after sales and
        /// ends in literal payment/methods, which beat the parameters in the main sales list
        /// template.
        /// </summary>
        [HttpGet("sales/{fromDate}/{toDate}/{employeeId}/{paginationValue}/{searchValue}/{salesDayFilter}/payment/methods")]
        public List<SalesPaymentMethods> SalesReport([FromRoute] DateTime fromDate,
            DateTime toDate,
            Guid employeeId,
            DateTime? paginationValue,
            string searchValue,
            bool salesDayFilter)
        {
            // The fixed true is the final argument. The client cannot change it through this
            // route.
            return _service.GetSalesPaymentMethodsReport(employeeId, fromDate, toDate, paginationValue, searchValue, salesDayFilter, true);
        }

        /// <summary>
        /// No parameter has a source attribute. All four bind from route values by name, and
        /// PaginationValue matches its placeholder regardless of case.
        /// </summary>
        [HttpGet("vat/sales/{fromDate}/{toDate}/{vatId}/{paginationValue}")]
        public VatReportResultModel VATreport(DateTime? fromDate, DateTime? toDate, Guid vatId, DateTime? PaginationValue)
        {
            return _service.VATreport(fromDate, toDate, vatId, PaginationValue, true);
        }

        /// <summary>
        /// clientId is a non-nullable Guid here, unlike most client filters in this controller,
        /// which are Guid?.
        /// </summary>
        [HttpGet("duePayments/{fromDate}/{toDate}/{clientId}/{paginationValue}/{searchValue}")]
        public List<SalesOrderDuePaymentModel> DuePaymentOrders([FromRoute] DateTime fromDate, DateTime toDate, Guid clientId, DateTime? paginationValue, string searchValue)
        {
            return _service.GetDuePaymentOrders(clientId, fromDate, toDate, paginationValue, searchValue, true);
        }

        /// <summary>
        /// This totals action still takes paginationValue and forwards it. The service can
        /// therefore scope the totals the same way as the list.
        /// </summary>
        [HttpGet("duePayments/{fromDate}/{toDate}/{clientId}/{paginationValue}/{searchValue}/totals")]
        public SalesOrderDuePaymentTotalsModel GetDuePaymentOrdersTotals([FromRoute] DateTime fromDate, DateTime toDate, Guid clientId, DateTime? paginationValue, string searchValue)
        {
            return _service.GetDuePaymentOrdersTotals(clientId, fromDate, toDate, paginationValue, searchValue);
        }

        /// <summary>
        /// The trailing true is fixed, as in the other lists that end with a flag.
        /// </summary>
        [HttpGet("returnedProducts/{fromDate}/{toDate}/{paginationValue}/{searchValue}")]
        public List<ReturnedProductsReportModel> ReturnedProductsReport([FromRoute] DateTime fromDate, DateTime toDate, DateTime? paginationValue, string searchValue)
        {
            return _service.ReturnedProductsReport(fromDate, toDate, paginationValue, searchValue,true);
        }

        /// <summary>
        /// status is an int? forwarded unchanged. Its allowed values are defined by the service.
        /// </summary>
        [HttpGet("reservations/{startDate}/{endDate}/{clientId}/{tableId}/{status}/{paginationValue}")]
        public List<ReservationsList> ReservatiosReport([FromRoute] DateTime startDate, [FromRoute] DateTime endDate, [FromRoute] Guid? clientId, [FromRoute] Guid? tableId, [FromRoute] int? status, DateTime? paginationValue)
        {
            return _service.ReservatiosReport(startDate, endDate, clientId, tableId, status, paginationValue, true);
        }

        /// <summary>
        /// Returns a generic TotalModel for the same filters as the reservations list, minus
        /// pagination.
        /// </summary>
        [HttpGet("reservations/totals/{startDate}/{endDate}/{clientId}/{tableId}/{status}")]
        public TotalModel ReservatiosReportTotals([FromRoute] DateTime startDate, [FromRoute] DateTime endDate, [FromRoute] Guid? clientId, [FromRoute] Guid? tableId, [FromRoute] int? status)
        {
            return _service.ReservationsReportTotals(startDate, endDate, clientId, tableId, status);
        }

        /// <summary>
        /// Has the same fixed trailing true as the other list reports. Searching and paging are
        /// handled entirely by the service.
        /// </summary>
        [HttpGet("table/transfers/{fromDate}/{toDate}/{paginationValue}/{searchValue}")]
        public List<TableTransfersReportModel> TableTransfersReport([FromRoute] DateTime fromDate, DateTime toDate, DateTime? paginationValue, string searchValue)
        {
            return _service.TableTransfersReport(fromDate, toDate, paginationValue, searchValue,true);
        }

    }
}
