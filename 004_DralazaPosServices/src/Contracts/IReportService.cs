/*
 * Declares the reporting queries over sales, products, vendor purchases, stock, handouts,
 * employees, deliveries, client cards, damages, staff, categories, makers, sales and purchase
 * books, VAT, due payments, returns, reservations and table transfers. Many reports come as a list
 * method and a totals method whose signature repeats the list's filters without the paging value.
 * Paging is a DateTime? cursor for some reports and an int? for others, and several list methods
 * take a pagination flag that defaults to true.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Services.Contracts
{
    public interface IReportService
    {
        /// <summary>
        /// Sales rows filtered by employee, optional payment method and delivery type, a date range
        /// and search text; paging is a nullable DateTime, and salesDayFilter is a flag most
        /// sales-based reports share.
        /// </summary>
        List<SalesOrderPaymentModelReport> SalesReport(Guid EmployeeId, PaymentMethod? PaymentType, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Totals over the SalesReport filters without the paging value; totalCount defaults to
        /// false.
        /// </summary>
        SalesOrderPaymentTotalsModelReport SalesReportTotals(Guid EmployeeId, PaymentMethod? PaymentType, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, string SearchValue, bool salesDayFilter, bool totalCount = false);
        /// <summary>
        /// Line items of one sales order.
        /// </summary>
        List<SalesOrderPaymentItemModelReport> SalesReportItems(Guid SalesOrderId);
        /// <summary>
        /// Product sales with optional product, category type and category, a list of specific
        /// products, a payment filter, an aggregate flag and an optional employee; this report
        /// pages by int? rather than a date.
        /// </summary>
        List<ProductSalesReportModel> ProductSalesReport(DateTime StartDate, DateTime EndDate, Guid? productId, int? CategoryType, Guid? CategoryId, int? PaginationValue, string SearchValue, List<Guid> specificProducts, int? filterPayment, bool salesDayFilter, bool aggregate, Guid? employeeId);
        /// <summary>
        /// Graph values over the ProductSalesReport filters minus product id, paging, search text
        /// and the aggregate flag.
        /// </summary>
        ProductSalesValuesReport ProductSalesGraph(DateTime StartDate, DateTime EndDate, List<Guid> specificProducts, int? CategoryType, Guid? CategoryId, int? filterPayment, bool salesDayFilter, Guid? employeeId);
        /// <summary>
        /// Hourly product sales with optional product and category; filterWithoutPayment is also
        /// taken by the graph and between-hours reports below.
        /// </summary>
        List<ProductHourlySalesReportModel> ProductHourlySalesReport(DateTime fromDate, DateTime toDate, Guid? productId, Guid? CategoryId, int? PaginationValue, string SearchValue, bool filterWithoutPayment, bool salesDayFilter);
        /// <summary>
        /// Graph counterpart of the hourly report, with the same filters minus paging and search
        /// text.
        /// </summary>
        ProductHourlySalesGraphModel ProductHourlySalesGraph(DateTime fromDate, DateTime toDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter);
        /// <summary>
        /// Product sales between hours, paged by int?; its totals method drops paging and search
        /// text.
        /// </summary>
        List<ProductBetweenHoursSalesReportModel> GetProductBetweenHoursSalesReport(DateTime fromDate, DateTime toDate, Guid? productId, Guid? CategoryId, int? PaginationValue, string SearchValue, bool filterWithoutPayment, bool salesDayFilter);
        ProductBetweenHoursSalesReportTotalsModel GetProductBetweenHoursSalesReportTotals(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter);
        /// <summary>
        /// Vendor purchases with an optional vendor, date-cursor paging and search text.
        /// </summary>
        List<VendorPurchasesReportModel> VendorPurchasesReport(DateTime StartDate, DateTime EndDate, Guid? VendorId, DateTime? PaginationValue, string SearchValue);
        VendorPurchasesReportTotalsModel VendorPurchasesReportTotals(DateTime StartDate, DateTime EndDate, Guid? VendorId, string SearchValue);
        /// <summary>
        /// Items of one vendor purchase, by its id.
        /// </summary>
        List<VendorPurchasesItemsReportModel> VendorPurchasesReportItems(Guid VendorPurchaseId);
        /// <summary>
        /// Purchased products over a date range with an optional vendor, unpaged.
        /// </summary>
        List<ProductPurchaseReportModel> GetPurchaseProductsReport(DateTime StartDate, DateTime EndDate, Guid? VendorId);
        /// <summary>
        /// Stock changes paged by a date cursor; the next method returns the items of one change.
        /// </summary>
        List<StockChangesReportModel> StockChangesReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue);
        List<StockChangesItemsReportModel> StockChangesReportItems(Guid StockChangeId);
        /// <summary>
        /// Handouts with an optional integer type; the totals method drops the paging value.
        /// </summary>
        List<HandoutsReportModel> HandoutsReport(DateTime StartDate, DateTime EndDate, int? Type, DateTime? PaginationValue, string SearchValue);
        HandoutsReportTotalsModel HandoutsReportTotals(DateTime StartDate, DateTime EndDate, int? Type, string SearchValue);
        /// <summary>
        /// Stock as of ToDate, paged by int?; StockGraph takes the same cut-off date.
        /// </summary>
        List<StocksReportModel> StockReport(DateTime ToDate, int? PaginationValue, string SearchValue);
        List<StockGraphModel> StockGraph(DateTime ToDate);
        /// <summary>
        /// Per-employee figures over a date range, unpaged.
        /// </summary>
        List<EmployeesReportModel> EmployeesReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool salesDayFilter);
        /// <summary>
        /// Deliveries with an optional employee and an optional completed flag, where null leaves
        /// completion unfiltered at the signature level.
        /// </summary>
        List<DeliveryReportModel> DeliveryReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool? DeliveryCompleted, DateTime? PaginationValue, string SearchValue, bool salesDayFilter);
        DeliveryReportTotalsModel DeliveryReportTotals(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool? DeliveryCompleted, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Compound product items with an optional fiscal-issued flag, paged by int?.
        /// </summary>
        List<ProductSalesReportModel> GetProductCompoundItems(DateTime fromDate, DateTime toDate, Guid? productId, int? PaginationValue, bool salesDayFilter, bool? issuedFiscal);
        /// <summary>
        /// Client card sales with showDetailed and showAll; GetClientCardReportTotals takes the
        /// same filters without showDetailed.
        /// </summary>
        List<ClientCardReport> GetClientCardSalesReport(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showDetailed, bool showAll, DateTime? PaginationValue, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Damages per employee; pagination defaults to true, and the totals method drops both
        /// paging arguments.
        /// </summary>
        List<SalesOrderPaymentModelReport> GetDamagesReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool salesDayFilter, bool pagination = true);
        SalesOrderPaymentTotalsModelReport GetDamagesReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Sales by optional category; its totals method returns an untyped object.
        /// </summary>
        List<SalesByCategoryReportModel> SalesReporByCategory(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter);
        object SalesReporByCategoryTotal(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter);
        /// <summary>
        /// Staff report per employee, which takes no search text, unlike the damages report.
        /// </summary>
        List<SalesOrderPaymentModelReport> GetStaffReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, bool salesDayFilter, bool pagination = true);
        SalesOrderPaymentTotalsModelReport GetStaffReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, bool salesDayFilter);
        /// <summary>
        /// Sales by optional maker; its totals method returns an untyped object.
        /// </summary>
        List<SalesByMakerReportModel> SalesByMakerReport(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter);
        object SalesByMakerReportTotal(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter);
        /// <summary>
        /// Delivery clients filtered by optional dates and a name.
        /// </summary>
        List<DeliveryClientReportModel> GetDeliveryClientsReport(DateTime? fromDate, DateTime? toDate, string name);
        /// <summary>
        /// Sales and purchase books take only a nullable date range.
        /// </summary>
        List<SalesBookReportModel> SalesBookReport(DateTime? fromDate, DateTime? toDate);
        List<PurchaseBookReportModel> PurchaseBookReport(DateTime? fromDate, DateTime? toDate);
        /// <summary>
        /// Stock threshold report driven by a single Count flag, returned untyped.
        /// </summary>
        object StockReportThreshold(bool Count);
        /// <summary>
        /// Product transactions paged by an int? offset; the period variant adds a date range and a
        /// pagination flag.
        /// </summary>
        ProductTransactionsResultModel ProductTransactions(Guid ProductId, int? offset);
        ProductTransactionsResultModel ProductTransactionsPeriod(Guid ProductId, DateTime fromDate, DateTime toDate, int? offset, bool pagination = true);
        /// <summary>
        /// Regular invoice clients with an optional client and date-cursor paging, followed by
        /// totals and per-client products.
        /// </summary>
        List<RegularInvoiceClientsReportModel> GetRegularInvoiceClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue);
        SalesOrderPaymentTotalsModelReport GetRegularInvoiceClientReportTotal(DateTime StartDate, DateTime EndDate, Guid? ClientId);
        List<RegularInvoiceProductsByClientReportModel> GetRegularInvoiceProductsByClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue);
        ClientCardTotalReport GetClientCardReportTotals(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showAll, DateTime? PaginationValue, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Sales grouped by payment method for one employee.
        /// </summary>
        List<SalesPaymentMethods> GetSalesPaymentMethodsReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// VAT report with an optional VAT id and nullable date range.
        /// </summary>
        VatReportResultModel VATreport(DateTime? fromDate, DateTime? toDate, Guid? vatId, DateTime? PaginationValue, bool pagination = true);
        /// <summary>
        /// Due payment orders for one client; the totals method here still takes PaginationValue.
        /// </summary>
        List<SalesOrderDuePaymentModel> GetDuePaymentOrders(Guid ClientId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool pagination = true);
        SalesOrderDuePaymentTotalsModel GetDuePaymentOrdersTotals(Guid ClientId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue);
        /// <summary>
        /// Returned products over a date range.
        /// </summary>
        List<ReturnedProductsReportModel> ReturnedProductsReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool pagination = true);
        /// <summary>
        /// Reservations with optional client, table and integer status; the totals method drops
        /// paging.
        /// </summary>
        List<ReservationsList> ReservatiosReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status, DateTime? PaginationValue, bool pagination = true);
        TotalModel ReservationsReportTotals(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status);
        /// <summary>
        /// Table transfers over a date range with search text.
        /// </summary>
        List<TableTransfersReportModel> TableTransfersReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool pagination = true);
    }
}
