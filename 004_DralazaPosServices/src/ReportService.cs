/*
 * Exposes the report queries behind IReportService: each method makes exactly one call to the
 * injected IReportRepository and returns that call's result without changing it. Many reports come
 * in pairs: a paged list method plus a totals or graph method that takes the same filters but no
 * paging argument. Filtering, paging, aggregation and the shape of each result are all decided in
 * the repository; this class holds no state beyond the repository reference.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public class ReportService : IReportService
    {
        private readonly IReportRepository _repository;

        public ReportService(IReportRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// PaginationValue is a nullable DateTime here, not a page number. The optional payment and
        /// delivery filters are forwarded as given, null included.
        /// </summary>
        public List<SalesOrderPaymentModelReport> SalesReport(Guid EmployeeId, PaymentMethod? PaymentType, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue, bool salesDayFilter)
        {
            return _repository.GetSalesOrderAndPaymentTypesReport(EmployeeId, PaymentType, DeliveryType, StartDate, EndDate, PaginationValue, SearchValue, salesDayFilter);
        }

        /// <summary>
        /// Takes the same filters as SalesReport minus the paging value; countTotal defaults to
        /// false and is forwarded with them.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport SalesReportTotals(Guid EmployeeId, PaymentMethod? PaymentType, DeliveryType? DeliveryType, DateTime StartDate, DateTime EndDate, string? SearchValue, bool salesDayFilter, bool countTotal = false)
        {
            return _repository.GetSalesOrderAndPaymentTypesReportTotals(EmployeeId, PaymentType, DeliveryType, StartDate, EndDate, SearchValue, salesDayFilter, countTotal);
        }

        /// <summary>
        /// Returns the item rows for a single sales order, selected by its id.
        /// </summary>
        public List<SalesOrderPaymentItemModelReport> SalesReportItems(Guid SalesOrderId)
        {
            return _repository.GetSalesOrderPaymentItemModelReport(SalesOrderId);
        }

        /// <summary>
        /// Unlike SalesReport, paging here uses a nullable int. The single productId, the
        /// specificProducts list, the aggregate flag and the optional employee are all forwarded in
        /// the order the repository expects.
        /// </summary>
        public List<ProductSalesReportModel> ProductSalesReport(DateTime StartDate, DateTime EndDate, Guid? productId, int? CategoryType, Guid? CategoryId, int? PaginationValue, string? SearchValue, List<Guid>? specificProducts, int? filterPayment, bool salesDayFilter, bool aggregate, Guid? employeeId)
        {
            return _repository.GetProductSalesReport(StartDate, EndDate, productId, CategoryType, CategoryId, PaginationValue, SearchValue, specificProducts, filterPayment, salesDayFilter, aggregate, employeeId);
        }

        /// <summary>
        /// The graph counterpart of ProductSalesReport: it narrows by the specificProducts list
        /// only, and has no single product id, paging or search text.
        /// </summary>
        public ProductSalesValuesReport ProductSalesGraph(DateTime StartDate, DateTime EndDate, List<Guid>? specificProducts, int? CategoryType, Guid? CategoryId, int? filterPayment, bool salesDayFilter, Guid? employeeId)
        {
            return _repository.GetProductSalesGraph(StartDate, EndDate, specificProducts, CategoryType, CategoryId, filterPayment, salesDayFilter, employeeId);
        }

        /// <summary>
        /// Hourly product sales list, paged by a nullable int, with filterWithoutPayment passed
        /// through unchanged.
        /// </summary>
        public List<ProductHourlySalesReportModel> ProductHourlySalesReport(DateTime fromDate, DateTime toDate, Guid? productId, Guid? CategoryId, int? PaginationValue, string? SearchValue, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _repository.GetProductHourlySalesReport(fromDate, toDate, productId, CategoryId, PaginationValue, SearchValue, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// Graph form of the hourly report: same filters as ProductHourlySalesReport without paging
        /// or search.
        /// </summary>
        public ProductHourlySalesGraphModel ProductHourlySalesGraph(DateTime fromDate, DateTime toDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _repository.GetProductHourlySalesGraph(fromDate, toDate, productId, CategoryId, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// List of product sales between hours; its filters mirror the hourly report's.
        /// </summary>
        public List<ProductBetweenHoursSalesReportModel> GetProductBetweenHoursSalesReport(DateTime fromDate, DateTime toDate, Guid? productId, Guid? CategoryId, int? PaginationValue, string? SearchValue, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _repository.GetProductBetweenHoursSalesReport(fromDate, toDate, productId, CategoryId, PaginationValue, SearchValue, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// Totals for the between-hours list, computed over the same filters without paging or
        /// search.
        /// </summary>
        public ProductBetweenHoursSalesReportTotalsModel GetProductBetweenHoursSalesReportTotals(DateTime FromDate, DateTime ToDate, Guid? productId, Guid? CategoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            return _repository.GetProductBetweenHoursSalesReportTotals(FromDate, ToDate, productId, CategoryId, filterWithoutPayment, salesDayFilter);
        }

        /// <summary>
        /// Vendor purchases list, with an optional vendor and a nullable DateTime paging value,
        /// read through GetPruchasesReport.
        /// </summary>
        public List<VendorPurchasesReportModel> VendorPurchasesReport(DateTime StartDate, DateTime EndDate, Guid? VendorId, DateTime? PaginationValue, string? SearchValue)
        {
            return _repository.GetPruchasesReport(StartDate, EndDate, VendorId, PaginationValue, SearchValue);
        }

        /// <summary>
        /// Totals for the vendor purchases list: the same filters minus the paging value.
        /// </summary>
        public VendorPurchasesReportTotalsModel VendorPurchasesReportTotals(DateTime StartDate, DateTime EndDate, Guid? VendorId, string? SearchValue)
        {
            return _repository.GetPruchasesReportTotals(StartDate, EndDate, VendorId, SearchValue);
        }

        /// <summary>
        /// Item rows for one vendor purchase, selected by its id.
        /// </summary>
        public List<VendorPurchasesItemsReportModel> VendorPurchasesReportItems(Guid VendorPurchaseId)
        {
            return _repository.GetPurchaseItemsReport(VendorPurchaseId);
        }

        /// <summary>
        /// Products purchased in the range, optionally for one vendor; there is no paging or search
        /// parameter.
        /// </summary>
        public List<ProductPurchaseReportModel> GetPurchaseProductsReport(DateTime StartDate, DateTime EndDate, Guid? VendorId)
        {
            return _repository.GetPurchaseProductsReport(StartDate, EndDate, VendorId);
        }

        /// <summary>
        /// Stock changes in a date range, paged by a nullable DateTime and narrowed by optional
        /// search text.
        /// </summary>
        public List<StockChangesReportModel> StockChangesReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue)
        {
            return _repository.GetStockChangesReport(StartDate, EndDate, PaginationValue, SearchValue);
        }

        /// <summary>
        /// Item rows belonging to one stock change.
        /// </summary>
        public List<StockChangesItemsReportModel> StockChangesReportItems(Guid StockChangeId)
        {
            return _repository.GetStockChangesItemsReport(StockChangeId);
        }

        /// <summary>
        /// Handouts list; Type is an optional int filter handed to the repository as is.
        /// </summary>
        public List<HandoutsReportModel> HandoutsReport(DateTime StartDate, DateTime EndDate, int? Type, DateTime? PaginationValue, string? SearchValue)
        {
            return _repository.GetHandoutsReport(StartDate, EndDate, Type, PaginationValue, SearchValue);
        }

        /// <summary>
        /// Totals for the handouts list over the same filters, without paging.
        /// </summary>
        public HandoutsReportTotalsModel HandoutsReportTotals(DateTime StartDate, DateTime EndDate, int? Type, string? SearchValue)
        {
            return _repository.GetHandoutsReportTotals(StartDate, EndDate, Type, SearchValue);
        }

        /// <summary>
        /// Stock report as of a single ToDate rather than a range, paged by a nullable int.
        /// </summary>
        public List<StocksReportModel> StockReport(DateTime ToDate, int? PaginationValue, string? SearchValue)
        {
            return _repository.GetStockReport(ToDate, PaginationValue, SearchValue);
        }

        /// <summary>
        /// Graph data for stock as of ToDate, with no paging or search.
        /// </summary>
        public List<StockGraphModel> StockGraph(DateTime ToDate)
        {
            return _repository.GetStockGraph(ToDate);
        }

        /// <summary>
        /// Per-employee report over a range, optionally for one employee; it returns a list without
        /// paging.
        /// </summary>
        public List<EmployeesReportModel> EmployeesReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool salesDayFilter)
        {
            return _repository.GetEmployeesReport(StartDate, EndDate, EmployeeId, salesDayFilter);
        }

        /// <summary>
        /// DeliveryCompleted is a nullable bool, so callers can pass true, false or null; each
        /// value is forwarded unchanged.
        /// </summary>
        public List<DeliveryReportModel> DeliveryReport(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool? DeliveryCompleted, DateTime? PaginationValue, string? SearchValue, bool salesDayFilter)
        {
            return _repository.GetDeliveryReport(StartDate, EndDate, EmployeeId, DeliveryCompleted, PaginationValue, SearchValue, salesDayFilter);
        }

        /// <summary>
        /// Totals for the delivery report over the same filters, minus the paging value.
        /// </summary>
        public DeliveryReportTotalsModel DeliveryReportTotals(DateTime StartDate, DateTime EndDate, Guid? EmployeeId, bool? DeliveryCompleted, string? SearchValue, bool salesDayFilter)
        {
            return _repository.GetDeliveryReportTotals(StartDate, EndDate, EmployeeId, DeliveryCompleted, SearchValue, salesDayFilter);
        }

        /// <summary>
        /// Compound item rows share the ProductSalesReportModel row type with ProductSalesReport;
        /// issuedFiscal is an optional bool filter.
        /// </summary>
        public List<ProductSalesReportModel> GetProductCompoundItems(DateTime fromDate, DateTime toDate, Guid? productId, int? PaginationValue, bool salesDayFilter, bool? issuedFiscal)
        {
            return _repository.GetProductCompoundItems(fromDate, toDate, productId, PaginationValue, salesDayFilter, issuedFiscal);
        }

        /// <summary>
        /// Client card sales; the showDetailed and showAll flags are passed to the repository
        /// together with the optional client.
        /// </summary>
        public List<ClientCardReport> GetClientCardSalesReport(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showDetailed, bool showAll, DateTime? PaginationValue, string? SearchValue, bool salesDayFilter)
        {
            return _repository.GetClientCardSalesReport(ClientId, StartDate, EndDate, showDetailed, showAll, PaginationValue, SearchValue, salesDayFilter);
        }

        /// <summary>
        /// Damages rows use the same SalesOrderPaymentModelReport type as SalesReport, so the same
        /// row handling applies to both.
        /// </summary>
        public List<SalesOrderPaymentModelReport> GetDamagesReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue, bool salesDayFilter, bool pagination = true)
        {
            return _repository.GetDamagesReport(EmployeeId, StartDate, EndDate, PaginationValue, SearchValue, salesDayFilter);
        }

        /// <summary>
        /// Returns the same totals type as SalesReportTotals, computed by the repository's damages
        /// query.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport GetDamagesReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, string? SearchValue, bool salesDayFilter)
        {
            return _repository.GetDamagesReportTotals(EmployeeId, StartDate, EndDate, SearchValue, salesDayFilter); ;
        }

        /// <summary>
        /// Sales grouped by category, optionally for a single category id.
        /// </summary>
        public List<SalesByCategoryReportModel> SalesReporByCategory(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter)
        {
            return _repository.SalesReporByCategory(StartDate, EndDate, CategoryId, salesDayFilter);
        }

        /// <summary>
        /// Returns object, so the repository alone fixes the shape of the total and callers get no
        /// compile-time type for it.
        /// </summary>
        public object SalesReporByCategoryTotal(DateTime StartDate, DateTime EndDate, Guid? CategoryId, bool salesDayFilter)
        {
            return _repository.SalesReporByCategoryTotal(StartDate, EndDate, CategoryId, salesDayFilter);
        }

        /// <summary>
        /// Staff report rows share the SalesOrderPaymentModelReport type and are filtered by
        /// employee and date range.
        /// </summary>
        public List<SalesOrderPaymentModelReport> GetStaffReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, bool salesDayFilter, bool pagination = true)
        {
            return _repository.GetStaffReport(EmployeeId, StartDate, EndDate, PaginationValue, salesDayFilter);
        }

        /// <summary>
        /// Staff totals use the shared SalesOrderPaymentTotalsModelReport type.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport GetStaffReportTotals(Guid EmployeeId, DateTime StartDate, DateTime EndDate, bool salesDayFilter)
        {
            return _repository.GetStaffReportTotals(EmployeeId, StartDate, EndDate, salesDayFilter); ;
        }

        /// <summary>
        /// Sales grouped by maker, optionally for a single maker id.
        /// </summary>
        public List<SalesByMakerReportModel> SalesByMakerReport(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter)
        {
            return _repository.SalesByMakerReport(StartDate, EndDate, MakerId, salesDayFilter);
        }

        /// <summary>
        /// Like the category total, this returns an untyped object whose shape the repository
        /// defines.
        /// </summary>
        public object SalesByMakerReportTotal(DateTime StartDate, DateTime EndDate, Guid? MakerId, bool salesDayFilter)
        {
            return _repository.SalesByMakerReportTotal(StartDate, EndDate, MakerId, salesDayFilter);
        }

        /// <summary>
        /// Both dates are nullable here, while name is a non-nullable string that is forwarded as
        /// given.
        /// </summary>
        public List<DeliveryClientReportModel> GetDeliveryClientsReport(DateTime? fromDate, DateTime? toDate, string name)
        {
            return _repository.GetDeliveryClientsReport(fromDate, toDate, name);
        }

        /// <summary>
        /// Sales book over an optional date range; both bounds may be null.
        /// </summary>
        public List<SalesBookReportModel> SalesBookReport(DateTime? fromDate, DateTime? toDate)
        {
            return _repository.SalesBookReport(fromDate, toDate);
        }

        /// <summary>
        /// Purchase book over an optional date range, mirroring SalesBookReport.
        /// </summary>
        public List<PurchaseBookReportModel> PurchaseBookReport(DateTime? fromDate, DateTime? toDate)
        {
            return _repository.PurchaseBookReport(fromDate, toDate);
        }

        /// <summary>
        /// The Count flag is forwarded, and the result is an untyped object whose form the
        /// repository chooses.
        /// </summary>
        public object StockReportThreshold(bool Count)
        {
            return _repository.StockReportThreshold(Count);
        }

        /// <summary>
        /// Transactions for one product, paged by a nullable int offset rather than a date.
        /// </summary>
        public ProductTransactionsResultModel ProductTransactions(Guid ProductId, int? offset)
        {
            return _repository.ProductTransactions(ProductId, offset);
        }

        /// <summary>
        /// Restricts the product's transactions to a period; the pagination flag, true by default,
        /// is forwarded together with the offset.
        /// </summary>
        public ProductTransactionsResultModel ProductTransactionsPeriod(Guid ProductId, DateTime fromDate, DateTime toDate, int? offset, bool pagination = true)
        {
            return _repository.ProductTransactionsPeriod(ProductId, fromDate, toDate, offset, pagination);
        }

        /// <summary>
        /// Regular-invoice clients in a range, optionally one client, paged by a nullable DateTime.
        /// </summary>
        public List<RegularInvoiceClientsReportModel> GetRegularInvoiceClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue)
        {
            return _repository.GetRegularInvoiceClientReport(StartDate, EndDate, ClientId, paginationValue);
        }

        /// <summary>
        /// Totals for the regular-invoice client report, reusing the sales totals model.
        /// </summary>
        public SalesOrderPaymentTotalsModelReport GetRegularInvoiceClientReportTotal(DateTime StartDate, DateTime EndDate, Guid? ClientId)
        {
            return _repository.GetRegularInvoiceClientReportTotal(StartDate, EndDate, ClientId);
        }

        /// <summary>
        /// Products on regular invoices grouped by client, with the same filters and paging as the
        /// client report.
        /// </summary>
        public List<RegularInvoiceProductsByClientReportModel> GetRegularInvoiceProductsByClientReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, DateTime? paginationValue)
        {
            return _repository.GetRegularInvoiceProductsByClientReport(StartDate, EndDate, ClientId, paginationValue);
        }

        /// <summary>
        /// Unlike most totals methods, this one also receives PaginationValue and forwards it.
        /// </summary>
        public ClientCardTotalReport GetClientCardReportTotals(Guid? ClientId, DateTime StartDate, DateTime EndDate, bool showAll, DateTime? PaginationValue, string? SearchValue, bool salesDayFilter)
        {
            return _repository.GetClientCardReportTotals(ClientId, StartDate, EndDate, showAll, PaginationValue, SearchValue, salesDayFilter);
        }

        /// <summary>
        /// Payment methods report; the pagination flag defaults to true and is passed on with the
        /// other filters.
        /// </summary>
        public List<SalesPaymentMethods> GetSalesPaymentMethodsReport(Guid EmployeeId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue, bool salesDayFilter, bool pagination = true)
        {
            return _repository.GetSalesPaymentMethodsReport(EmployeeId, StartDate, EndDate, PaginationValue, SearchValue, salesDayFilter, pagination);
        }

        /// <summary>
        /// VAT report with optional dates and VAT id; the paging value and the pagination flag are
        /// both forwarded.
        /// </summary>
        public VatReportResultModel VATreport(DateTime? fromDate, DateTime? toDate, Guid? vatId, DateTime? PaginationValue, bool pagination = true)
        {
            return _repository.VATreport(fromDate, toDate, vatId, PaginationValue, pagination);
        }

        /// <summary>
        /// Due-payment orders for one client, which is a required id here rather than an optional
        /// one.
        /// </summary>
        public List<SalesOrderDuePaymentModel> GetDuePaymentOrders(Guid ClientId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue, bool pagination = true)
        {
            return _repository.GetDuePaymentOrders(ClientId, StartDate, EndDate, PaginationValue, SearchValue, pagination);
        }

        /// <summary>
        /// Like GetClientCardReportTotals, this totals method also forwards the paging value.
        /// </summary>
        public SalesOrderDuePaymentTotalsModel GetDuePaymentOrdersTotals(Guid ClientId, DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue)
        {
            return _repository.GetDuePaymentOrdersTotals(ClientId, StartDate, EndDate, PaginationValue, SearchValue);
        }

        /// <summary>
        /// Returned products in a range, with optional search text and the pagination flag
        /// forwarded.
        /// </summary>
        public List<ReturnedProductsReportModel> ReturnedProductsReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue, bool pagination = true)
        {
            return _repository.ReturnedProductsReport(StartDate, EndDate, PaginationValue, SearchValue, pagination);
        }

        /// <summary>
        /// Reservations list; Status is an optional int filter, and client and table are optional
        /// ids.
        /// </summary>
        public List<ReservationsList> ReservatiosReport(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status, DateTime? PaginationValue, bool pagination = true)
        {
            return _repository.ReservatiosReport(StartDate, EndDate, ClientId, TableId, Status, PaginationValue, pagination);
        }

        /// <summary>
        /// Reservation totals come back as a TotalModel and use the same filters as the list,
        /// without paging.
        /// </summary>
        public TotalModel ReservationsReportTotals(DateTime StartDate, DateTime EndDate, Guid? ClientId, Guid? TableId, int? Status)
        {
            return _repository.ReservationsReportTotals(StartDate, EndDate, ClientId, TableId, Status);
        }

        /// <summary>
        /// Table transfers in a range, paged by a nullable DateTime, with the pagination flag
        /// forwarded.
        /// </summary>
        public List<TableTransfersReportModel> TableTransfersReport(DateTime StartDate, DateTime EndDate, DateTime? PaginationValue, string? SearchValue, bool pagination = true)
        {
            return _repository.TableTransfersReport(StartDate, EndDate, PaginationValue, SearchValue, pagination);
        }
    }
}
