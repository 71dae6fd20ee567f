/*
 * Declares the reporting queries for sales, products, purchases, stock, handouts, employees,
 * deliveries, clients, VAT, reservations and table transfers. Most return model types from
 * Dralaza.Pos.Entities.Reports. Many reports come as a pair. A list method takes filters, a
 * pagination value and a pagination flag that defaults to true. A matching Totals method takes the
 * same filters without paging, so a caller can page rows and ask separately for the summary.
 * Because the interface extends IGenericRepository of SalesOrder, every implementer also supplies
 * the generic members for sales orders.
 */
using System;
using System.Collections.Generic;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;

namespace Dralaza.Pos.Data.Repositories.Contracts
{
    public interface IReportRepository : IGenericRepository<SalesOrder>
    {
        /// <summary>
        /// EmployeeId is a plain Guid, so a caller must always pass one, while the payment and
        /// delivery filters are nullable. Optional values are bound from the declared type at the
        /// call site. A call made through this interface therefore gets pagination = true no matter
        /// what default the implementing method declares.
        /// </summary>
        List<SalesOrderPaymentModelReport> GetSalesOrderAndPaymentTypesReport(Guid EmployeeId, PaymentMethod? PaymentType, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// Takes the same filters as the list report but no pagination value. The payment filter is
        /// named PaymentMethod here and PaymentType in the list method, which matters for named
        /// arguments. countTotal defaults to false.
        /// </summary>
        SalesOrderPaymentTotalsModelReport GetSalesOrderAndPaymentTypesReportTotals(Guid EmployeeId, PaymentMethod? PaymentMethod, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, string SearchValue, bool salesDayFilter, bool countTotal = false);
        /// <summary>
        /// Takes a single sales order id and returns that order's item rows.
        /// </summary>
        List<SalesOrderPaymentItemModelReport> GetSalesOrderPaymentItemModelReport(Guid SalesOrderId);
        /// <summary>
        /// Paging here uses an int? PaginationValue rather than the DateTime? used by the order,
        /// purchase and delivery lists. It takes both a single productId and a specificProducts
        /// list, and aggregate has no default.
        /// </summary>
        List<ProductSalesReportModel> GetProductSalesReport(DateTime StartDate, DateTime EndDate, Guid? productId, int? CategoryType, Guid? CategoryId, int? PaginationValue, string SearchValue, List<Guid> specificProducts, int? filterPayment, bool salesDayFilter, bool aggregate, Guid? EmployeeId, bool pagination = true);
        /// <summary>
        /// Uses the same date, product, category, payment, sales day and employee filters as
        /// GetProductSalesReport. It has no paging, search or aggregate arguments.
        /// </summary>
        ProductSalesValuesReport GetProductSalesGraph(DateTime StartDate, DateTime EndDate, List<Guid> specificProducts, int? CategoryType, Guid? CategoryId, int? filterPayment, bool salesDayFilter, Guid? EmployeeId);
        /// <summary>
        /// The hourly list is paged by int and has a filterWithoutPayment flag.
        /// </summary>
        List<ProductHourlySalesReportModel> GetProductHourlySalesReport(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, int? PaginationValue, string SearchValue, bool filterWithoutPayment, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// Takes the hourly filters without paging or search and returns one graph model.
        /// </summary>
        ProductHourlySalesGraphModel GetProductHourlySalesGraph(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter);

        /// <summary>
        /// Has the same parameter list as the hourly report but returns between-hours rows.
        /// </summary>
        List<ProductBetweenHoursSalesReportModel> GetProductBetweenHoursSalesReport(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, int? PaginationValue, string SearchValue, bool filterWithoutPayment, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// Gives the totals for the between-hours report and takes the same filters without paging
        /// or search.
        /// </summary>
        ProductBetweenHoursSalesReportTotalsModel GetProductBetweenHoursSalesReportTotals(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter);
        /// <summary>
        /// Paged by a DateTime? value. VendorId is nullable.
        /// </summary>
        List<VendorPurchasesReportModel> GetPruchasesReport(DateTime StartDate, DateTime EndDate, Guid? VendorId, DateTime? PaginationValue, string SearchValue, bool pagination = true);
        /// <summary>
        /// Gives the totals for GetPruchasesReport and has no pagination value.
        /// </summary>
        VendorPurchasesReportTotalsModel GetPruchasesReportTotals(DateTime StartDate, DateTime EndDate, Guid? VendorId, string SearchValue);
        /// <summary>
        /// Takes one vendor purchase id and returns its item rows.
        /// </summary>
        List<VendorPurchasesItemsReportModel> GetPurchaseItemsReport(Guid vendorPurchaseId);
        /// <summary>
        /// Has no pagination or search arguments.
        /// </summary>
        List<ProductPurchaseReportModel> GetPurchaseProductsReport(DateTime StartDate, DateTime EndDate, Guid? VendorId);
        /// <summary>
        /// Paged by a DateTime? value. The search argument is named SearchValu, which
        /// named-argument callers must match.
        /// </summary>
        List<StockChangesReportModel> GetStockChangesReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValu, bool pagination = true);
        /// <summary>
        /// Takes one stock change id and returns its item rows.
        /// </summary>
        List<StockChangesItemsReportModel> GetStockChangesItemsReport(Guid stockChangeId);
        /// <summary>
        /// Type is a nullable int filter. Rows are paged by a DateTime? value.
        /// </summary>
        List<HandoutsReportModel> GetHandoutsReport(DateTime StartDate, DateTime EndDate, int? Type, DateTime? PaginationValue, string SearchValue, bool pagination = true);
        HandoutsReportTotalsModel GetHandoutsReportTotals(DateTime StartDate, DateTime EndDate, int? Type, string SearchValue);
        /// <summary>
        /// Takes only an end date and is paged by an int.
        /// </summary>
        List<StocksReportModel> GetStockReport(DateTime ToDate, int? PaginationValue, string SearchValue, bool pagination = true);
        /// <summary>
        /// Takes the same end date as GetStockReport and returns an unpaged list.
        /// </summary>
        List<StockGraphModel> GetStockGraph(DateTime ToDate);
        /// <summary>
        /// Returns an unpaged list.
        /// </summary>
        List<EmployeesReportModel> GetEmployeesReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool salesDayFilter);
        /// <summary>
        /// deliveryCompleted is a bool?, so a caller can pass true, false or null.
        /// </summary>
        List<DeliveryReportModel> GetDeliveryReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool? deliveryCompleted, DateTime? PaginationValue, string SearchValue, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// The completion filter is named DeliveryCompleted here and deliveryCompleted in the list
        /// method.
        /// </summary>
        DeliveryReportTotalsModel GetDeliveryReportTotals(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool? DeliveryCompleted, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Returns the same row type as GetProductSalesReport. It takes a nullable issuedFiscal
        /// flag and int paging.
        /// </summary>
        List<ProductSalesReportModel> GetProductCompoundItems(DateTime fromDate, DateTime toDate, Guid? productId, int? PaginationValue, bool salesDayFilter, bool? issuedFiscal, bool pagination = true);
        /// <summary>
        /// Has both showDetailed and showAll flags and is paged by a DateTime? value.
        /// </summary>
        List<ClientCardReport> GetClientCardSalesReport(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showDetailed, bool showAll, DateTime? PaginationValue, string SearchValue, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// Reuses the row type of the sales and payment report and takes a non-nullable EmployeeId.
        /// </summary>
        List<SalesOrderPaymentModelReport> GetDamagesReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// Reuses the sales totals model.
        /// </summary>
        SalesOrderPaymentTotalsModelReport GetDamagesReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Returns an unpaged list.
        /// </summary>
        List<SalesByCategoryReportModel> SalesReporByCategory(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter);
        /// <summary>
        /// Returns object, so callers must cast or serialize the result themselves.
        /// </summary>
        object SalesReporByCategoryTotal(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter);
        /// <summary>
        /// Has no search argument, unlike most paged reports.
        /// </summary>
        List<SalesOrderPaymentModelReport> GetStaffReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// Gives the totals for GetStaffReport.
        /// </summary>
        SalesOrderPaymentTotalsModelReport GetStaffReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, bool salesDayFilter);
        List<SalesByMakerReportModel> SalesByMakerReport(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter);
        /// <summary>
        /// Returns object, as SalesReporByCategoryTotal does.
        /// </summary>
        object SalesByMakerReportTotal(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter);
        /// <summary>
        /// All filters are nullable, including both dates.
        /// </summary>
        List<DeliveryClientReportModel> GetDeliveryClientsReport(DateTime? fromDate, DateTime? toDate, string name);
        /// <summary>
        /// Both dates are nullable.
        /// </summary>
        List<SalesBookReportModel> SalesBookReport(DateTime? fromDate, DateTime? toDate);
        /// <summary>
        /// Both dates are nullable.
        /// </summary>
        List<PurchaseBookReportModel> PurchaseBookReport(DateTime? fromDate, DateTime? toDate);
        /// <summary>
        /// Returns object, and the Count flag is required.
        /// </summary>
        object StockReportThreshold(bool Count);
        /// <summary>
        /// Paged by an int offset.
        /// </summary>
        ProductTransactionsResultModel ProductTransactions(Guid ProductId, int? offset, bool pagination = true);
        /// <summary>
        /// Has the same paging as ProductTransactions and adds a required date range.
        /// </summary>
        ProductTransactionsResultModel ProductTransactionsPeriod(Guid ProductId, DateTime fromDate, DateTime toDate, int? offset, bool pagination = true);
        /// <summary>
        /// The paging argument is named paginationValue, in lower case.
        /// </summary>
        List<RegularInvoiceClientsReportModel> GetRegularInvoiceClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue, bool pagination = true);
        SalesOrderPaymentTotalsModelReport GetRegularInvoiceClientReportTotal(DateTime StartDate, DateTime EndDate, Guid? ClientId);
        List<RegularInvoiceProductsByClientReportModel> GetRegularInvoiceProductsByClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue, bool pagination = true);
        /// <summary>
        /// Unlike the other Totals methods, it takes a PaginationValue.
        /// </summary>
        ClientCardTotalReport GetClientCardReportTotals(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showAll, DateTime? PaginationValue, string SearchValue, bool salesDayFilter);
        /// <summary>
        /// Returns a list of SalesPaymentMethods rows paged by a DateTime? value.
        /// </summary>
        List<SalesPaymentMethods> GetSalesPaymentMethodsReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool salesDayFilter, bool pagination = true);
        /// <summary>
        /// Returns a single result model even though it takes paging arguments.
        /// </summary>
        VatReportResultModel VATreport(DateTime? fromDate, DateTime? toDate, Guid? vatId, DateTime? PaginationValue, bool pagination = true);
        /// <summary>
        /// Uses the staff report filters without paging and returns download rows.
        /// </summary>
        List<SalesOrderPaymentModelReportDownload> GetStaffReportDownload(Guid EmployeeId, DateTime StartDate, DateTime EndDate, bool salesDayFilter);
        /// <summary>
        /// ClientId is required here.
        /// </summary>
        List<SalesOrderDuePaymentModel> GetDuePaymentOrders(Guid ClientId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool pagination = true);
        /// <summary>
        /// ClientId is nullable here, unlike in GetDuePaymentOrders.
        /// </summary>
        SalesOrderDuePaymentTotalsModel GetDuePaymentOrdersTotals(Guid? ClientId, DateTime StartDate, DateTime EndDate, DateTime? paginationValue, string SearchValue);
        /// <summary>
        /// The row type is written with its full namespace.
        /// </summary>
        List<Dralaza.Pos.Entities.Reports.ReturnedProductsReportModel> ReturnedProductsReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool pagination = true);
        /// <summary>
        /// Status is a nullable int filter.
        /// </summary>
        List<ReservationsList> ReservatiosReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status, DateTime? PaginationValue, bool pagination = true);
        /// <summary>
        /// Takes the reservation filters without paging and returns a TotalModel.
        /// </summary>
        TotalModel ReservationsReportTotals(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status);
        /// <summary>
        /// Paged by a DateTime? value and filtered by search text.
        /// </summary>
        List<TableTransfersReportModel> TableTransfersReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string SearchValue, bool pagination = true);
    }
}
