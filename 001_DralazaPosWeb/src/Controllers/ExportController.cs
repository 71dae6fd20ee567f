/*
 * Turns report queries into Excel workbooks and returns each one as Base64 text from authorized
 * GET and POST endpoints under api/exports. Each action builds an array of column headers and a
 * parallel array of row property names, asks a repository for the rows, and passes both to a
 * shared writer. Download builds a new EPPlus sheet with a title, date rows and a header row, then
 * fills one row per result by reading each named property through reflection. The sales and
 * purchase books go through DownloadPurchaseSalesBook instead, which fills a template workbook
 * read from disk. The report key string given to either writer picks the title, the date layout
 * and the formatting, so it must match the writer's branches exactly.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;

namespace Dralaza.Pos.Web.Controllers
{
    /// <summary>
    /// Every action below inherits the api/exports prefix and the [Authorize] requirement, so a
    /// request without an authenticated user is turned away before any report query runs.
    /// </summary>
    [Route("api/exports")]
    [Authorize]
    public class ExportController : Controller
    {
        /// <summary>
        /// Supplies most of the report queries. Reservation lists, sales days, ingredient sales,
        /// stock reset details, the product list and deleted-record audits come from the other
        /// repositories instead.
        /// </summary>
        private readonly IReportRepository _repository;
        private readonly IProductRepository _productRepository;
        private readonly ISalesOrderRepository _salesOrderRepository;
        private readonly IStockChangeRepository _stockChangeRepository;
        private readonly IReservationRepository _reservationRepository;
        private readonly IPosConfigurationRepository _posConfigurationRepository;
        private readonly IAuditRepository _auditRepository;
        /// <summary>
        /// Source of Localizator and LanguageCode. Every localized header, the worksheet name, the
        /// A1 title and the date labels are looked up through it with the same LanguageCode.
        /// </summary>
        private readonly PosConfig _posConfig;

        /// <summary>
        /// Only stores the injected dependencies. No query or workbook work happens until an action
        /// runs, and each call to a writer creates its own package, so requests share no workbook
        /// state.
        /// </summary>
        public ExportController(IReportRepository repository, 
            IReservationRepository reservationRepository,
            ISalesOrderRepository salesOrderRepository, 
            IStockChangeRepository stockChangeRepository, 
            PosConfig posConfig,
            IPosConfigurationRepository posConfigurationRepository,
            IProductRepository productRepository,
            IAuditRepository auditRepository)
        {
            _repository = repository;
            _salesOrderRepository = salesOrderRepository;
            _stockChangeRepository = stockChangeRepository;
            _posConfig = posConfig;
            _posConfigurationRepository = posConfigurationRepository;
            _productRepository = productRepository;
            _reservationRepository = reservationRepository;
            _auditRepository = auditRepository;
        }

        /// <summary>
        /// Export handouts to excel file
        /// </summary>
        [HttpGet("excel/handouts/{startDate}/{endDate}/{type}/{searchValue}")]
        public string HandoutsExcel([FromRoute] DateTime startDate, DateTime endDate, int? type, string searchValue)
        {
            // Nineteen column titles, most translated with the current LanguageCode. Paysera,
            // Swinto and Delivery are literal strings and look the same in every language. Entry i
            // titles column i + 1 of row 6, so Punetori lands in A6 and Koment in S6.
            var headers = new string[] { 
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Fillimi i ndrrimit", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Mbarimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Barazuesi", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Statusi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Starti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pazari", _posConfig.LanguageCode),
                "Paysera", 
                "Swinto", 
                "Delivery",
                _posConfig.Localizator.Get("Banke", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pa pagese", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Borxh", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Service fee", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Shpenzimet", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Demtimet", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Dorezuar", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Diferenca", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Koment", _posConfig.LanguageCode)
            };

            // Property names read by reflection from each handout row, in the same order as the
            // headers: EmployeeName fills column A and Description fills column S. A name must
            // match a public property of the row type exactly, including case, or the lookup in
            // Download throws and the whole export fails.
            var fields = new string[] {
                "EmployeeName",
                "ClockInTime",
                "ClockOutTime",
                "UserName",
                "Status",
                "StartingAmount",
                "SalesAmount",
                "PayseraAmount",
                "SwintoAmount",
                "DeliveryAmount",
                "BankAmount",
                "FreeAmount",
                "DuePaymentAmount",
                "ServiceFee",
                "Expenses",
                "Damages",
                "HandoverAmount",
                "Difference",
                "Description",
            };

            // Rows come from the handouts query over startDate to endDate, with the optional type
            // and the search text. Download reaches the result only through dynamic Count and an
            // integer indexer, so any list type that offers both works.
            var results = _repository.GetHandoutsReport(startDate, endDate, type, null, searchValue, false);

            // handouts is in none of Download's exclusion lists, so the sheet gets From and To
            // rows, with startDate in B3 and endDate in B4, both printed as day, month and year
            // without time.
            return Download("handouts", startDate, endDate, headers, fields, results);
        }

        /// <summary>
        /// Export sales to excel file
        /// </summary>
        [HttpGet("excel/sales/{fromDate}/{toDate}/{employeeId}/{paymentMethod}/{deliveryType}/{searchValue}/{salesDayFilter}")]
        public string SalesExcel([FromRoute] Guid employeeId, PaymentMethod? paymentMethod, DeliveryType? deliveryType, DateTime fromDate, DateTime toDate, string searchValue, bool salesDayFilter)
        {
            // Eleven titles that must stay parallel to the eleven fields below. Download pairs a
            // header and a field only by position, so moving one entry without its partner puts
            // values under the wrong heading.
            var headers = new string[] {
                _posConfig.Localizator.Get("Perdoruesi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tavolina", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tipi i pageses", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Aprovuar nga", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pershkrimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tipi i porosise", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Banka", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Ndryshimi i fundit", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode),
            };

            // Date and LastUpdated print with date, hour and minute when the row property holds a
            // DateTime. A nullable DateTime that has a value counts too, because boxing yields a
            // plain DateTime. Total is rounded to two places only when it is a double.
            var fields = new string[] {
                "EmployeeName",
                "Code",
                "Date", 
                "TableNumber",
                "PaymentMethodText",
                "ApprovedBy", 
                "Description",
                "DeliveryMethod",
                "BankName",
                "LastUpdated",
                "Total"
            };

            // Only employeeId carries [FromRoute] explicitly. The other simple parameters bind by
            // name from the route segments of the same name. employeeId is a non-nullable Guid, so
            // a segment that does not parse as a Guid leaves it at Guid.Empty.
            var results = _repository.GetSalesOrderAndPaymentTypesReport(employeeId, paymentMethod, deliveryType, fromDate, toDate, null, searchValue, salesDayFilter, false);

            // The sales key gets both date rows and the localized title keyed Raporti i shitjeve.
            return Download("sales", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export product report to excel file
        /// </summary>
        [HttpPost("excel/product/sales/{fromDate}/{toDate}/{filterPayment}/{categoryType}/{categoryId}/{salesDayFilter}/{aggregate}/{employeeId}")]
        public string ProductSalesExcel([FromRoute] DateTime fromDate, DateTime toDate, [FromBody]List<Guid> specificProducts, [FromRoute] Guid? categoryId, int? filterPayment, int? categoryType, bool salesDayFilter, bool aggregate, Guid? employeeId)
        {
            // Nine titles. Sasia heads Quantity in column D and Data heads the Day property in
            // column I. CategoryType is written exactly as the row holds it, because Download
            // converts nothing except DateTime and double values.
            var headers = new string[] { 
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Kodi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Barkodi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Tipi i kategorise", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Çmimi me TVSH", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Zbritja", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Vlera me TVSH", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
            };

            // PricePerUnit, VoucherValue and Total are rounded to two decimals only if the row
            // type declares them as double. For example, 4.256 becomes 4.26.
            var fields = new string[] { 
                "ProductName",
                "InnerCode",
                "Barcode",
                "Quantity", 
                "CategoryType",
                "PricePerUnit",
                "VoucherValue",
                "Total",
                "Day",
            };

            // specificProducts is read from the JSON request body, which is why this export is a
            // POST while most others are GET. It goes to the repository unchanged, so an empty
            // array in the body reaches the query as an empty list, and a missing body reaches it
            // as null.
            var results = _repository.GetProductSalesReport(fromDate, toDate, null, categoryType, categoryId, null, null, specificProducts, filterPayment, salesDayFilter, aggregate, employeeId, false);

            // productSales gets both date rows. categoryId, filterPayment, categoryType, aggregate
            // and employeeId only shape the query and appear nowhere on the sheet.
            return Download("productSales", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export products report hourly to excel file
        /// </summary>
        [HttpGet("excel/product/hourly/sales/{fromDate}/{toDate}/{productId}/{categoryId}/{filterWithoutPayment}/{salesDayFilter}")]
        public string ProductHourlySalesExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, Guid? categoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            // Six titles. Koha heads the Hour property in column B, and Hour is written as the row
            // holds it unless it is a DateTime or a double.
            var headers = new string[] { 
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Çmimi me TVSH", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Zbritja", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Vlera me TVSH", _posConfig.LanguageCode),
            };

            var fields = new string[] {
                "ProductName",
                "Hour", 
                "Quantity", 
                "PricePerUnit",
                "VoucherValue",
                "Total",
            };

            // The two nullable ids and the two flags from the route are passed straight through to
            // the hourly query.
            var results = _repository.GetProductHourlySalesReport(fromDate, toDate, productId, categoryId, null, null, filterWithoutPayment, salesDayFilter, false);

            // productHourlySales is treated as a single-date report. A3 reads Data: and B3 shows
            // fromDate, while toDate is never printed because this key skips the To row.
            return Download("productHourlySales", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export products report between hours to excel file
        /// </summary>
        [HttpGet("excel/product/betweenHours/sales/{fromDate}/{toDate}/{productId}/{categoryId}/{filterWithoutPayment}/{salesDayFilter}")]
        public string ProductBetweenHoursSalesExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, Guid? categoryId, bool filterWithoutPayment, bool salesDayFilter)
        {
            // Five titles: the hourly layout without the Koha column.
            var headers = new string[] {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Çmimi me TVSH", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Zbritja", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Vlera me TVSH", _posConfig.LanguageCode),
            };

            var fields = new string[] {
                "ProductName",
                "Quantity", 
                "PricePerUnit",
                "VoucherValue",
                "Total",
            };

            // The between-hours query takes the same inputs in the same order as the hourly one.
            var results = _repository.GetProductBetweenHoursSalesReport(fromDate, toDate, productId, categoryId, null, null, filterWithoutPayment, salesDayFilter, false);

            // productBetweenHoursSales is in none of Download's lists, so the sheet gets From and
            // To rows. No title branch matches this key, so A1 keeps its styling but gets no text.
            return Download("productBetweenHoursSales", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export purchases to excel file
        /// </summary>
        [HttpGet("excel/purchases/{fromDate}/{toDate}/{vendorId}/{searchValue}")]
        public string PurchasesExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? vendorId, string searchValue)
        {
            // Ten titles for purchase invoices. Vlera pa TVSH, TVSH-ja and Vlera me TVSH head
            // SubTotal, Vat and Total in columns G, H and I.
            var headers = new string[] { 
                _posConfig.Localizator.Get("Nr. i fatures", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data e fatures", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Dokumenti", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Furnitori", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pershkrimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Vlera pa TVSH", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("TVSH-ja", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Vlera me TVSH", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pagesa", _posConfig.LanguageCode)
            };

            // InvoiceDate and Date are both written with a time part when they are DateTime
            // values, so a midnight value still prints with 00:00.
            var fields = new string[] {
                "InvoiceNumber",
                "InvoiceDate",
                "Code", 
                "VendorName", 
                "Date",
                "Description", 
                "SubTotal",
                "Vat",
                "Total",
                "PurchaseInvoicePayment"
            };

            // The search text and the nullable vendorId go into the purchases query as bound.
            var results = _repository.GetPruchasesReport(fromDate, toDate, vendorId, null, searchValue, false);

            return Download("purchases", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export purchases products report to excel file
        /// </summary>
        [HttpGet("excel/purchases/products/{fromDate}/{toDate}/{vendorId}")]
        public string PurchasesProductsExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? vendorId)
        {
            // Three titles. Cmimi mesatar heads the Price column.
            var headers = new string[]
            {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi mesatar", _posConfig.LanguageCode),
            };

            var fields = new string[]
            {
                "ProductName",
                "Quantity",
                "Price",
            };

            // Unlike most queries here, this one takes only the date range and vendorId, with no
            // search text and no trailing flag.
            var results = _repository.GetPurchaseProductsReport(fromDate, toDate, vendorId);

            // purchasesProducts gets both date rows and its own title and file name.
            return Download("purchasesProducts", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export returned products report to excel file
        /// </summary>
        [HttpGet("excel/returnedProducts/{fromDate}/{toDate}/{searchValue}")]
        public string ReturnedProductsExcel([FromRoute] DateTime fromDate, DateTime toDate, string searchValue)
        {
            // Seven titles. Porosia heads OrderCode in column F and Punetori heads EmployeeName in
            // the last column, G.
            var headers = new string[] {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Barkodi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "ProductName",
                "Barcode",
                "Quantity",
                "Price",
                "Date",
                "OrderCode",
                "EmployeeName"
            };

            // Returned products for the period, filtered by the search text.
            var results = _repository.ReturnedProductsReport(fromDate, toDate, null, searchValue, false);

            // returnedProducts gets From and To rows. No title branch matches this key, so A1 is
            // left without text.
            return Download("returnedProducts", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export table transfers report to excel file
        /// </summary>
        [HttpGet("excel/table/transfers/{fromDate}/{toDate}/{searchValue}")]
        public string TableTransfersExcel([FromRoute] DateTime fromDate, DateTime toDate, string searchValue)
        {
            // Twelve titles. Each side of a transfer is split into name, letter and number
            // columns, so the source table fills columns C to E and the destination fills F to H.
            var headers = new string[] {
                _posConfig.Localizator.Get("Prej", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tek", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Prej tavolines (emri)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Prej tavolines (shkronja)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Prej tavolines (numri)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tek tavolina (emri)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tek tavolina (shkronja)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tek tavolina (numri)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Arsye", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "FromEmployee",
                "ToEmployee",
                "FromTableName",
                "FromTableLetter",
                "FromTableNumber",
                "ToTableName",
                "ToTableLetter",
                "ToTableNumber",
                "OrderNumber",
                "Total",
                "Date",
                "Reason"
            };

            // The table transfers query takes the same date range and search text as the other
            // list exports.
            var results = _repository.TableTransfersReport(fromDate, toDate, null, searchValue, false);

            // tableTransfers gets both date rows. Like returnedProducts, it matches no title
            // branch, so A1 stays without text.
            return Download("tableTransfers", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export stock change report to excel file
        /// </summary>
        [HttpGet("excel/stock/change/{fromDate}/{toDate}/{searchValue}")]
        public string StockChangeExcel([FromRoute] DateTime fromDate, DateTime toDate, string searchValue)
        {
            // Four titles for stock change documents. Transferi heads PointEmployeeName in column
            // D.
            var headers = new string[] {
                _posConfig.Localizator.Get("Dokumenti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pershkrimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Transferi", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Code",
                "Date",
                "Description",
                "PointEmployeeName"
            };

            // Stock change documents for the period, filtered by the search text.
            var results = _repository.GetStockChangesReport(fromDate, toDate, null, searchValue, false);

            // stockChange gets both date rows and its own title.
            return Download("stockChange", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export stock report to excel file
        /// </summary>
        [HttpGet("excel/stock/{toDate}/{searchValue}")]
        public string StockExcel([FromRoute] DateTime toDate, string searchValue)
        {
            // Seven titles. Cmimi i blerjes heads PurchasePrice, Cmimi i shitjes heads Price, and
            // Totali i cmimit te shitjes heads SellPriceTotal, with Unit last in column G.
            var headers = new string[] {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Kodi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi i blerjes (pa TVSH)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi i shitjes (me TVSH)", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali i cmimit te shitjes", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Njesia", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "ProductName",
                "ProductInnerCode",
                "Quantity",
                "PurchasePrice",
                "Price",
                "SellPriceTotal",
                "Unit"
            };

            // The stock query takes only an end date, so this report has no start of range.
            var results = _repository.GetStockReport(toDate, null, searchValue, false);

            // toDate is passed as startDate because Download prints only the start date for
            // single-date keys. B3 shows toDate under Data:, and the DateTime.Now end date is
            // never written.
            return Download("stock", toDate, DateTime.Now, headers, fields, results);
        }

        /// <summary>
        /// Export reservations to excel file
        /// </summary>
        [HttpGet("excel/reservations/{date}")]
        public string ReservationsExcel([FromRoute] DateTime date)
        {
            // Seven titles for one day's reservations. Telephone and Email go through the
            // localizator like the other keys, so the text shown depends on its translation table.
            var headers = new string[] {
                _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Emri i klientit", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Numri i personave", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tavolina", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Telephone", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Email", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Statusi", _posConfig.LanguageCode)
            };

            // TableNames is one property, so whatever it holds fills a single cell in column D.
            var fields = new string[] {
                "Date",
                "ReservationClientName",
                "NumberPersons",
                "TableNames",
                "ReservationClientPhone",
                "ReservationClientEmail",
                "StatusName"
            };

            // Reservations for the requested date come from the reservation repository, not from
            // the report repository.
            var results = _reservationRepository.ReservationsList(date);

            // reservations is a single-date key, so B3 shows the requested date under Data: and
            // the DateTime.Now end date is not printed.
            return Download("reservations", date, DateTime.Now, headers, fields, results);
        }

        /// <summary>
        /// Export reservations report to excel file
        /// </summary>
        [HttpGet("excel/reservations/report/{fromDate}/{toDate}/{clientId}/{tableId}/{status}")]
        public string ReservationsReportExcel([FromRoute]DateTime fromDate, DateTime toDate, Guid? clientId, Guid? tableId, int? status)
        {
            // Eight titles. Compared with the plain reservation list, this layout adds Pershkrimi
            // and Totali and drops Email.
            var headers = new string[] {
                _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Emri i klientit", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Numri i personave", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tavolina", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Telephone", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pershkrimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Statusi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Date",
                "ReservationClientName",
                "NumberPersons",
                "TableNames",
                "ReservationClientPhone",
                "Description",
                "StatusName",
                "Total"
            };

            // ReservatiosReport is called by that name. clientId, tableId and status are nullable
            // and are passed as bound.
            var results = _repository.ReservatiosReport(fromDate, toDate, clientId, tableId, status, null, false);

            // reservationsReport gets From and To rows. Its title uses the same key as the
            // reservation list, Rezervimet, but its file name differs.
            return Download("reservationsReport", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export employees report to excel file
        /// </summary>
        [HttpGet("excel/employee/rank/{fromDate}/{toDate}/{employeeId}/{salesDayFilter}")]
        public string EmployeeRankExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? employeeId, bool salesDayFilter)
        {
            // Four titles for the employee ranking. TopProduct fills column B next to the employee
            // name.
            var headers = new string[] {
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Produkti me i shitur", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "EmployeeName",
                "TopProduct",
                "Quantity", 
                "Total"
            };

            // This query takes no search text and no trailing flag. employeeId is nullable here.
            var results = _repository.GetEmployeesReport(fromDate, toDate, employeeId, salesDayFilter);

            // employeeRank gets both date rows and its own title.
            return Download("employeeRank", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export delivery report to excel file
        /// </summary>
        [HttpGet("excel/delivery/{fromDate}/{toDate}/{employeeId}/{deliveryCompleted}/{salesDayFilter}")]
        public string DeliveryExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? employeeId, bool? deliveryCompleted, bool salesDayFilter)
        {
            // Five titles. Inkasimi heads DeliveryCompletedText, a separate property from the
            // deliveryCompleted filter value.
            var headers = new string[] {
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Inkasimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "DeliveryEmployeeName",
                "Code",
                "Date",
                "DeliveryCompletedText",
                "Total"
            };

            // deliveryCompleted is a nullable bool and salesDayFilter a plain bool. Both go to the
            // delivery query unchanged.
            var results = _repository.GetDeliveryReport(fromDate, toDate, employeeId, deliveryCompleted, null, null, salesDayFilter, false);

            // delivery gets both date rows and its own title.
            return Download("delivery", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export compound items report to excel file
        /// </summary>
        [HttpGet("excel/product/sales/compoundItems/{fromDate}/{toDate}/{productId}/{salesDayFilter}/{issuedFiscal}")]
        public string CompoundItemsExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? productId, bool salesDayFilter, bool? issuedFiscal)
        {
            // Three titles for the compound items sold. Njesia heads Unit in column C.
            var headers = new string[] {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Njesia", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "ProductName",
                "Quantity",
                "Unit"
            };

            // issuedFiscal is a nullable bool and salesDayFilter a plain bool, and both go
            // straight to the query.
            var results = _repository.GetProductCompoundItems(fromDate, toDate, productId, null, salesDayFilter, issuedFiscal, false);

            // The key compoundItem, in the singular, is the string the title branch in Download
            // checks.
            return Download("compoundItem", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export client report to excel file
        /// </summary>
        [HttpGet("excel/sales/client/{fromDate}/{toDate}/{clientId}/{showDetailed}/{showAll}/{searchValue}/{salesDayFilter}")]
        public string ClientSalesExcel([FromRoute] Guid? clientId, DateTime fromDate, DateTime toDate, bool showDetailed, bool showAll, string searchValue, bool salesDayFilter)
        {
            // Both arrays start empty and are replaced in both branches below, so they never reach
            // Download empty.
            string[] headers = new string[] { }, fields = new string[] { };

            // showDetailed picks one of two layouts and is also passed to the query, so the
            // returned rows must carry the properties of the chosen layout. The detailed layout
            // lists order fields such as Code and Discount across eleven columns. The other lists
            // client fields and TotalOrders across five.
            if (showDetailed)
            {
                headers = new string[] {
                    _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                    _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                    _posConfig.Localizator.Get("Emri i klientit", _posConfig.LanguageCode),
                    _posConfig.Localizator.Get("Kodi i klientit", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Numri i karteles", _posConfig.LanguageCode),
                    _posConfig.Localizator.Get("Vlera pa TVSH", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("TVSH-ja", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Totali para zbritjes", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Zbritja", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Tipi i pageses", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
                };

                fields = new string[] {
                    "Code",
                    "Date", 
                    "ClientName",
                    "ClientCode", 
                    "CardNumber",
                    "SubTotal",
                    "VatAmount",
                    "TotalWithoutDiscount",
                    "Discount", 
                    "PaymentMethod", 
                    "Total"
                };
            }
            else
            {
                headers = new string[] {
                    _posConfig.Localizator.Get("Emri i klientit", _posConfig.LanguageCode),
                    _posConfig.Localizator.Get("Kodi i klientit", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Numri i karteles", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Nr. i porosive", _posConfig.LanguageCode), 
                    _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
                };

                // TotalOrders sits in column D under Nr. i porosive.
                fields = new string[] {
                    "ClientName",
                    "ClientCode", 
                    "CardNumber",
                    "TotalOrders",
                    "Total"
                };
            }

            // The query receives showDetailed and showAll together with the client filter, the
            // search text and the sales day flag.
            var results = _repository.GetClientCardSalesReport(clientId, fromDate, toDate, showDetailed, showAll, null, searchValue, salesDayFilter, false);

            // clientSales gets both date rows and the title Raporti i klientave, whichever layout
            // was chosen.
            return Download("clientSales", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export damages report to excel file
        /// </summary>
        [HttpGet("excel/damages/{fromDate}/{toDate}/{employeeId}/{searchValue}/{salesDayFilter}")]
        public string DamagesExcel([FromRoute] Guid employeeId, DateTime fromDate, DateTime toDate, string searchValue, bool salesDayFilter)
        {
            // Five titles. Aprovuar nga heads ApprovedBy in column D.
            var headers = new string[] {
                _posConfig.Localizator.Get("Perdoruesi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Aprovuar nga", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "EmployeeName",
                "Code",
                "Date", 
                "ApprovedBy",
                "Total"
            };

            // employeeId is a non-nullable Guid, unlike the nullable ids used in most other
            // exports here.
            var results = _repository.GetDamagesReport(employeeId, fromDate, toDate, null, searchValue, salesDayFilter, false);

            // damages gets both date rows and its own title.
            return Download("damages", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export salesdays report to excel file
        /// </summary>
        [HttpGet("excel/salesdays/{fiscal}")]
        public string SalesDaysExcel([FromRoute] bool fiscal)
        {
            // Three titles: date, number of orders and total.
            var headers = new string[] {
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Numri i porosive", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Date",
                "Count",
                "Value"
            };

            // The fiscal flag from the route is the only request input to this query. The other
            // two arguments are fixed literals.
            var results = _salesOrderRepository.GetOrdersSalesDay(-1, 0, fiscal);

            // Both dates are default because salesday is excluded from every date row in Download.
            // A3 is set to an empty string and B3 and B4 stay empty, so DateTime.MinValue never
            // appears on the sheet.
            return Download("salesday", default, default, headers, fields, results);
        }

        /// <summary>
        /// Export sales by category report to excel file
        /// </summary>
        [HttpGet("excel/salesByCategory/{fromDate}/{toDate}/{categoryId}/{salesDayFilter}")]
        public string SalesByCategory([FromRoute] DateTime fromDate, DateTime toDate, Guid? categoryId, bool salesDayFilter)
        {
            // Three titles. Tipi heads the DeliveryMethod property in column B.
            var headers = new string[]
            {
                _posConfig.Localizator.Get("Kategoria", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tipi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[]
            {
                "Name",
                "DeliveryMethod",
                "Total"
            };

            // SalesReporByCategory is called by that name with a nullable categoryId and the sales
            // day flag.
            var results = _repository.SalesReporByCategory(fromDate, toDate, categoryId, salesDayFilter);

            // salesByCategory gets both date rows and its own title.
            return Download("salesByCategory", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export stock reset report to excel file
        /// </summary>
        [HttpGet("excel/stockReset/{id}/{onlyReset}")]
        public string StockReset([FromRoute] Guid id, bool onlyReset = false)
        {
            // Eight titles. LastStock and Stock fill columns B and C, followed by Unit, three
            // difference columns and ResetType in column H.
            var headers = new string[] {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia ne program", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia fizike", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Njesia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Diferenca ne cope", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Diferenca ne cmim bleres", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Diferenca cmim shites", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Statusi", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Name",
                "LastStock",
                "Stock",
                "Unit",
                "Difference",
                "PurchasePriceDifference",
                "SellPriceDifference", 
                "ResetType"
            };

            // onlyReset has a default of false in the signature, but the route template requires
            // the segment, so the value always comes from the URL.
            var results = _stockChangeRepository.GetProductsAndStockDetailsList(id, null, onlyReset);

            // The stock change record is loaded only for its date, which becomes the date printed
            // on the sheet.
            var stok = _stockChangeRepository.Details(id);

            // stok.Date.Value throws InvalidOperationException when the record's Date is null, so
            // this export needs a dated stock change. stockReset is a single-date key, so only
            // that date appears, in B3 under Data:.
            return Download("stockReset", stok.Date.Value, default, headers, fields, results);
        }

        /// <summary>
        /// Export staff report to excel file
        /// </summary>
        [HttpGet("excel/staff/{fromDate}/{toDate}/{employeeId}/{salesDayFilter}")]
        public string StaffExcel([FromRoute] Guid employeeId, DateTime fromDate, DateTime toDate, bool salesDayFilter)
        {
            // Seven titles. ProductName and Quantity are themselves used as localization keys,
            // next to the Albanian keys used elsewhere.
            var headers = new string[] {
                _posConfig.Localizator.Get("Perdoruesi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Koha", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("ProductName", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Quantity", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "EmployeeName",
                "Code",
                "Date", 
                "ProductName",
                "ProductPrice",
                "Quantity",
                "TotalPrice"
            };

            // GetStaffReportDownload receives exactly the four route values.
            var results = _repository.GetStaffReportDownload(employeeId, fromDate, toDate, salesDayFilter);

            // staff gets both date rows and the title Raporti per staf.
            return Download("staff", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export sales by maker report to excel file
        /// </summary>
        [HttpGet("excel/salesByMaker/{fromDate}/{toDate}/{makerId}/{salesDayFilter}")]
        public string SalesByMaker([FromRoute] DateTime fromDate, DateTime toDate, Guid? makerId, bool salesDayFilter)
        {
            // Four titles. Prodhuesi heads the Name property in column B, and Produkti heads
            // ProductName in column A.
            var headers = new string[]
            {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Prodhuesi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[]
            {
                "ProductName",
                "Name",
                "Quantity",
                "Total"
            };

            // The query receives the nullable makerId and the sales day flag.
            var results = _repository.SalesByMakerReport(fromDate, toDate, makerId, salesDayFilter);

            // salesByMaker gets both date rows and its own title.
            return Download("salesByMaker", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export delivery client report to excel file
        /// </summary>
        [HttpGet("excel/deliveryClients/{fromDate}/{toDate}/{name}")]
        public string DeliveryClients([FromRoute] DateTime? fromDate, DateTime? toDate, string name)
        {
            // Five titles. Four of the keys are English words, but they go through the same
            // localizator as the others.
            var headers = new string[] {
                _posConfig.Localizator.Get("Name", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Telephone", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Address", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("OrdersTotal", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Name",
                "Telephone",
                "Address",
                "OrdersTotal",
                "Total"
            };

            // Both dates are nullable here and are passed to the query as bound, with name as the
            // text filter.
            var results = _repository.GetDeliveryClientsReport(fromDate, toDate, name);

            // fromDate ?? default turns a null date into DateTime.MinValue only to fit Download's
            // signature. deliveryClients is excluded from every date row and A3 is set empty, so
            // neither date is printed.
            return Download("deliveryClients", fromDate ?? default, toDate ?? default, headers, fields, results);
        }

        /// <summary>
        /// Export product sales by ingredients report to excel file
        /// </summary>
        [HttpPost("excel/product/salesbyingredients/{fromDate}/{toDate}/{issuedFiscal}")]
        public string ProductSalesExcel([FromRoute] DateTime fromDate, DateTime toDate, bool issuedFiscal, [FromBody]List<string> ingredients)
        {
            // Ten titles. Sasia heads Quantity, Sasia totale heads Value and Cmimi total aktual
            // heads TotalCurrentPrice.
            var headers = new string[] { 
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Cmimi", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Sasia totale", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Njesia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tipi i delivery", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi total aktual", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tipi i kategorise", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Zbritja", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Kategoria", _posConfig.LanguageCode)
            };

            var fields = new string[] { 
                "Name",
                "Quantity", 
                "Price",
                "Value",
                "Unit",
                "DeliveryType",
                "TotalCurrentPrice",
                "CategoryType",
                "Discount",
                "Category"
            };

            // ingredients arrives as a JSON list of strings in the request body. This overload
            // shares the name ProductSalesExcel with the product sales export but differs in
            // parameters and route.
            var results = _salesOrderRepository.SalesByIngredientsReport(ingredients, issuedFiscal, fromDate, toDate);

            // salesbyingredients gets both date rows and its own title.
            return Download("salesbyingredients", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export stock threshold report to excel file
        /// </summary>
        [HttpGet("excel/stock/threshold")]
        public string StockThresholdExcel()
        {
            // Four titles. Limiti heads StockThreshold in column C and Sasia heads Quantity in
            // column D.
            var headers = new string[] {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Njesia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Limiti", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Product",
                "Unit",
                "StockThreshold",
                "Quantity"
            };

            // No request value reaches this query. Its only argument is a fixed false.
            var results = _repository.StockReportThreshold(false);

            // stockThreshold is a single-date key, so B3 shows today's date from DateTime.Now
            // under Data:.
            return Download("stockThreshold", DateTime.Now, default, headers, fields, results);
        }

        /// <summary>
        /// Export product transactions to excel file
        /// </summary>
        [HttpGet("excel/product/transactions/{productId}")]
        public string ProductTransactionsExcel([FromRoute] Guid productId)
        {
            // Six titles. Veprimet heads Action in column A.
            var headers = new string[] {
                _posConfig.Localizator.Get("Veprimet", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Kodi", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode),
            };

            var fields = new string[] {
                "Action",
                "Name", 
                "Quantity", 
                "Code", 
                "Date",
                "EmployeeName"
            };

            // The query returns an object, and only its Transactions collection becomes sheet
            // rows.
            var results = _repository.ProductTransactions(productId, null, false);

            // productTransactions is a single-date key, so the sheet shows today's date in B3.
            return Download("productTransactions", DateTime.Now, default, headers, fields, results.Transactions);
        }

        /// <summary>
        /// Export product transactions to excel file
        /// </summary>
        [HttpGet("excel/product/transactions/period/{productId}/{fromDate}/{toDate}")]
        public string ProductTransactionsPeriodExcel([FromRoute] Guid productId, [FromRoute] DateTime fromDate, [FromRoute] DateTime toDate)
        {
            // The same six titles as the unbounded transaction export.
            var headers = new string[] {
                _posConfig.Localizator.Get("Veprimet", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Kodi", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode),
            };

            var fields = new string[] {
                "Action",
                "Name", 
                "Quantity", 
                "Code", 
                "Date",
                "EmployeeName"
            };

            // The same query limited to fromDate through toDate. Again, only Transactions is
            // written.
            var results = _repository.ProductTransactionsPeriod(productId, fromDate, toDate, null, false);

            // The same productTransactions key and DateTime.Now are passed, so the sheet shows
            // today's date under Data: rather than the requested period, and the title matches the
            // unbounded export.
            return Download("productTransactions", DateTime.Now, default, headers, fields, results.Transactions);
        }

        /// <summary>
        /// Export regular invoices report to excel file
        /// </summary>
        [HttpGet("excel/regular/invoices/{fromDate}/{toDate}/{clientId}")]
        public string RegularInvoicesExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? clientId)
        {
            // Six titles. InvoiceNumber and FiscalNumber are English keys passed to the
            // localizator.
            var headers = new string[] {
                _posConfig.Localizator.Get("InvoiceNumber", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Kodi", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Emri i klientit", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("FiscalNumber", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "RegularInvoiceNumber",
                "Code", 
                "ClientName", 
                "ClientFiscalNumber",
                "Date",
                "Total"
            };

            // Regular invoices for the period, with a nullable client filter.
            var results = _repository.GetRegularInvoiceClientReport(fromDate, toDate, clientId, null, false);

            // regularinvoices gets both date rows and its own title.
            return Download("regularinvoices", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export regular invoices report by client and product to excel file
        /// </summary>
        [HttpGet("excel/regular/invoices/products/byClient/{fromDate}/{toDate}/{clientId}")]
        public string RegularInvoicesProductByClientExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid? clientId)
        {
            // Five titles. Emri i klientit heads ClientName in column A, followed by the product,
            // quantity, price and total.
            var headers = new string[] {
                _posConfig.Localizator.Get("Emri i klientit", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode), 
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "ClientName",
                "ProductName",
                "Quantity", 
                "Price",
                "Total"
            };

            // The same inputs as the regular invoices query, grouped here by client and product.
            var results = _repository.GetRegularInvoiceProductsByClientReport(fromDate, toDate, clientId, null, false);

            // regularinvoicesprodcuts, spelled as here, matches no title branch in Download, so A1
            // gets no text. The From and To rows are still written.
            return Download("regularinvoicesprodcuts", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export products to excel file
        /// </summary>
        [HttpGet("excel/products/list")]
        public string ProductsListExcel()
        {
            // Five titles. PLU is a literal and is not translated.
            var headers = new string[]
            {
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Kategoria", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Barkodi", _posConfig.LanguageCode),
                "PLU"
            };

            var fields = new string[]
            {
                "Name",
                "Price",
                "Category", 
                "Barcode",
                "PluCode"
            };

            // The product list takes no filters.
            var results = _productRepository.GetProductsListExport();

            // products is excluded from all date rows and A3 is set empty, so passing DateTime.Now
            // twice has no visible effect.
            return Download("products", DateTime.Now, DateTime.Now, headers, fields, results);
        }

        /// <summary>
        /// Export paymentMethod report to excel file
        /// </summary>
        [HttpGet("excel/paymentMethods/sales/{fromDate}/{toDate}/{employeeId}/{searchValue}/{salesDayFilter}")]
        public string PaymentMethodsExcel([FromRoute] Guid employeeId, DateTime fromDate, DateTime toDate, string searchValue, bool salesDayFilter)
        {
            // Three titles: user, payment method and total.
            var headers = new string[] {
                _posConfig.Localizator.Get("Perdoruesi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tipi i pageses", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "EmployeeName",
                "PaymentMethod",
                "Total"
            };

            // employeeId is a non-nullable Guid, combined here with the search text and the sales
            // day flag.
            var results = _repository.GetSalesPaymentMethodsReport(employeeId, fromDate, toDate, null, searchValue, salesDayFilter, false);

            // paymentMethods gets both date rows and its own title.
            return Download("paymentMethods", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export vat sales to excel file
        /// </summary>
        [HttpGet("excel/vat/sales/{fromDate}/{toDate}/{vatId}")]
        public string VatSalesReport([FromRoute] Guid? vatId, DateTime fromDate, DateTime toDate)
        {
            // Four titles. TVSH heads the Level property in column A.
            var headers = new string[] {
                _posConfig.Localizator.Get("TVSH", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Level",
                "ProductName",
                "Quantity",
                "Total"
            };

            // Only the Products collection of the VAT report result is exported, and no other part
            // of the result reaches the sheet.
            var results = _repository.VATreport(fromDate, toDate, vatId, null, false);

            // vatSales gets both date rows and its own title.
            return Download("vatSales", fromDate, toDate, headers, fields, results.Products);
        }

        /// <summary>
        /// Export duepayments report to excel file
        /// </summary>
        [HttpGet("excel/duePayments/{fromDate}/{toDate}/{clientId}/{searchValue}")]
        public string SalesOrderDuePaymentsExcel([FromRoute] DateTime fromDate, DateTime toDate, Guid clientId, string searchValue)
        {
            // Eight titles. Pagesa heads DuePaymentPayed in column F and Tavolina heads
            // TableNumber in column H.
            var headers = new string[] {
                _posConfig.Localizator.Get("Dokumenti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Emri i klientit", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Telephone", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Totali", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Pagesa", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Tavolina", _posConfig.LanguageCode)
            };

            var fields = new string[] {
                "Code",
                "ClientName",
                "ClientPhone",
                "Date",
                "Total",
                "DuePaymentPayed",
                "EmployeeName",
                "TableNumber"
            };

            // clientId is a non-nullable Guid here. The dates and the search text filter the due
            // payment orders.
            var results = _repository.GetDuePaymentOrders(clientId, fromDate, toDate, null, searchValue, false);

            // salesOrderDuePayments gets both date rows and the title Raporti i borxhit.
            return Download("salesOrderDuePayments", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export audit report to excel file
        /// </summary>
        [HttpGet("excel/audit/{fromDate}/{toDate}")]
        public string AuditExcel([FromRoute] DateTime fromDate, DateTime toDate)
        {
            // Eight titles for deleted order lines. One key ends with a colon and is looked up
            // with the colon included.
            var headers = new string[] {
                _posConfig.Localizator.Get("Porosia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Punetori", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data e porosise:", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Produkti", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Sasia", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Cmimi", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Fshire nga", _posConfig.LanguageCode),
                _posConfig.Localizator.Get("Data e fshirjes", _posConfig.LanguageCode)
            };

            // orderEmployee and orderEditEmployee start in lower case and must match the row
            // properties exactly, because Download finds each property by its case-sensitive name.
            var fields = new string[] {
                "Nr",
                "orderEmployee",
                "OrderDate",
                "Product",
                "Quantity",
                "Price",
                "orderEditEmployee",
                "DeletedDate"
            };

            // Deleted records for the date range come from the audit repository.
            var results = _auditRepository.AuditDeletedRecords(fromDate, toDate);

            // audit gets both date rows and the title Auditimi.
            return Download("audit", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export salesbook report to excel file
        /// </summary>
        [HttpGet("excel/salesBook/{fromDate}/{toDate}")]
        public string SalesBookExcel([FromRoute] DateTime fromDate, DateTime toDate)
        {
            // Twenty-four literal names that are not localized, in the column order of the sales
            // book. The template writer places data by position, so entry k lines up with column
            // k.
            var headers = new string[] {
                "",
                "Data",
                "Numri i fatures",
                "Emri i bleresit",
                "Numri fiskal i bleresit",
                "Numri i TVSH-se se bleresit",
                "Shitjet e liruara pa te drejte kreditimi",
                "Shitjet e sherbimeve jashte vendit",
                "Shitjet brenda vendit me ngarkese te kundert te TVSH-se",
                "Shitjet tjera te liruara me te drejte kreditimi",
                "Totali i shitjeve te liruara me te drejte kreditimi",
                "Eksportet",
                "Shitjet e tatueshme",
                "Nota debitore e leshuar, nota kreditore e pranuar",
                "Fatura e borxhit te keq e pranuar",
                "Rregullimet per te rritur TVSH-ne",
                "Blerjet qe i nenshtrohenngarkeses se kundert",
                "Totali i TVSH-se se llogaritur me normen 18%",
                "Shitjet e tatueshme",
                "Nota debitore e leshuar, nota kreditore e pranuar",
                "Fatura e borxhit te keq e pranuar",
                "Rregullimet per te rritur TVSH-ne",
                "Totali i TVSH-se se llogaritur me normen 8%",
                "Totali i TVSH-se se llogaritur me 18% dhe 8%"
            };

            // Twenty-four entries parallel to the headers, where each empty string skips a column
            // so the filled entries land in place. Traced by position: TotalWithoutVat0 is entry
            // 10 and fills column J, TotalWithoutVat18 fills M, VatAmount18 fills R,
            // TotalWithoutVat8 fills S, VatAmount8 fills W and Total fills X. The leading empty
            // entry becomes the row's sequence number.
            var fields = new string[] {
                "",
                "Date",
                "InvoiceNumber",
                "Name",
                "FiscalNumber",
                "",
                "",
                "",
                "",
                "TotalWithoutVat0",
                "",
                "",
                "TotalWithoutVat18",
                "",
                "",
                "",
                "",
                "VatAmount18",
                "TotalWithoutVat8",
                "",
                "",
                "",
                "VatAmount8",
                "Total"
            };

            // The sales book query takes only the date range.
            var results = _repository.SalesBookReport(fromDate, toDate);

            // Sent to the template writer with the key salesbook, which selects the LSH.xlsx
            // template.
            return DownloadPurchaseSalesBook("salesbook", fromDate, toDate, headers, fields, results);
        }

        /// <summary>
        /// Export purchasesbook report to excel file
        /// </summary>
        [HttpGet("excel/purchaseBook/{fromDate}/{toDate}")]
        public string PurchaseBookExcel([FromRoute] DateTime fromDate, DateTime toDate)
        {
            // Twenty-nine literal names for the purchase book in column order. The 18% and 8%
            // sections repeat the same labels.
            var headers = new string[] {
                "",
                "Data",
                "Numri i fatures",
                "Emri i bleresit",
                "Numri fiskal i bleresit",
                "Numri i TVSH-se se bleresit",
                "Blerjet dhe importet pa TVSH",
                "Blerjet dhe importet investive pa TVSH",
                "Blerjet dhe importet me TVSH jo te zbritshme",
                "Blerjet dhe importet investive me TVSH jo te zbritshme",
                "Importet",
                "Importet investive",
                "Blerjet vendore",
                "Blerjet investive vendore",
                "Nota dabitore e pranuar, nota kreditore e leshuar",
                "Fatura e borxhit te keq e leshuar",
                "Rregullimet per te ulur TVSH-ne per pagese",
                "E drejta e kreditimit te TVSH-se ne lidhje me Ngarkesen e Kundert",
                "Totali i TVSH-se se zbritshme me 18%",
                "Importet",
                "Importet investive",
                "Blerjet vendore",
                "Blerjet investive vendore",
                "Nota dabitore e pranuar, nota kreditore e leshuar",
                "Fatura e borxhit te keq e leshuar",
                "Rregullimet per te ulur TVSH-ne per pagese",
                "E drejta e kreditimit te TVSH-se ne lidhje me Ngarkesen e Kundert",
                "Totali i TVSH-se se zbritshme me 8%",
                "Totali i TVSH-se se zbritshme me 18% dhe 8%"
            };

            // Traced by position: VatNumber fills column F, TotalWithoutVat0 fills G,
            // TotalWithoutVat18 fills M, VatAmount18 fills S, TotalWithoutVat8 fills V, VatAmount8
            // fills AB and Total fills AC. Every empty entry leaves its column blank.
            var fields = new string[] {
                "",
                "Date",
                "InvoiceNumber",
                "Name",
                "FiscalNumber",
                "VatNumber",
                "TotalWithoutVat0",
                "",
                "",
                "",
                "",
                "",
                "TotalWithoutVat18",
                "",
                "",
                "",
                "",
                "",
                "VatAmount18",
                "",
                "",
                "TotalWithoutVat8",
                "",
                "",
                "",
                "",
                "",
                "VatAmount8",
                "Total"
            };

            // Takes only the date range, like the sales book query.
            var results = _repository.PurchaseBookReport(fromDate, toDate);

            // The key purchasebook selects the LB.xlsx template.
            return DownloadPurchaseSalesBook("purchasebook", fromDate, toDate, headers, fields, results);
        }

        //Download excel
        private string Download([FromRoute] string report, DateTime startDate, DateTime endDate, string[] headers, string[] fields, dynamic results)
        {
            // Builds the single-sheet workbook for every non-book export and returns it as Base64.
            // The title goes in A1, date labels in A3 and A4 with their values in B3 and B4,
            // headers in row 6 and data from row 7 down. The report key, compared
            // case-sensitively, decides which date rows appear, the title and the file name.
            byte[] excelBytes;
            // Set together with the title for each known key, and stays empty for any other key.
            string fileName = "";
            string base64Excel;

            // The package lives only inside this block. Its bytes are captured before disposal, so
            // the Base64 step works on a plain array.
            using (var package = new ExcelPackage())
            {
                // The worksheet is named with the localized text for Raporti, so its name changes
                // with LanguageCode.
                var worksheet = package.Workbook.Worksheets.Add(_posConfig.Localizator.Get("Raporti", _posConfig.LanguageCode));

                // A1 gets its style before any text. The title branches further down fill it in,
                // and a key with no title branch keeps the style without text.
                worksheet.Cells["A1"].Style.Font.Size = 14;
                worksheet.Cells["A1"].Style.Font.Bold = true;
                worksheet.Cells["A1"].Style.Border.Top.Style = ExcelBorderStyle.Hair;

                // Multi-date reports get the From label in A3. The negated list marks keys treated
                // as single-date or dateless. The same list gates the To row below, so the two
                // lists must stay identical to keep the From and To rows in step.
                if (report != "productHourlySales" && report != "stock" && report != "reservations" && report != "salesday" && report != "stockReset" && report != "deliveryClients" && report != "salesbook" && report != "purchasebook" && report != "stockThreshold" && report != "productTransactions" && report != "products")
                {
                    worksheet.Cells["A3"].Value = _posConfig.Localizator.Get("Prej dates:", _posConfig.LanguageCode);
                }
                else if (report == "salesday" || report == "deliveryClients" || report == "products")
                {
                    // salesday, deliveryClients and products show no dates. A3 is set to an empty
                    // string and the date value cells are skipped below.
                    worksheet.Cells["A3"].Value = "";
                }
                else if (report == "salesbook" || report == "purchasebook")
                {
                    // The two book keys put the From label in A1, the cell other reports use for
                    // the title.
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Prej dates:", _posConfig.LanguageCode);
                }
                else
                {
                    // The remaining listed keys (productHourlySales, stock, reservations,
                    // stockReset, stockThreshold and productTransactions) show one date, labelled
                    // Data:.
                    worksheet.Cells["A3"].Value = _posConfig.Localizator.Get("Data:", _posConfig.LanguageCode);
                }

                // Every key except the dateless ones and the two books gets a styled A3 and
                // startDate in B3, whether A3 reads From or Data:. In a .NET custom format the
                // slash stands for the current culture's date separator, so the printed separator
                // follows the server culture.
                if (report != "salesday" && report != "deliveryClients" && report != "salesbook" && report != "purchasebook" && report != "products")
                {
                    worksheet.Cells["A3"].Style.Font.Size = 12;
                    worksheet.Cells["A3"].Style.Font.Bold = true;
                    worksheet.Cells["A3"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                    worksheet.Cells["B3"].Value = startDate.ToString("dd/MM/yyyy");
                    worksheet.Cells["B3"].Style.Font.Size = 12;
                    worksheet.Cells["B3"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                }
                else if (report == "salesbook" || report == "purchasebook")
                {
                    // Book keys print startDate in B1, next to the label in A1.
                    worksheet.Cells["A1"].Style.Font.Size = 12;
                    worksheet.Cells["A1"].Style.Font.Bold = true;
                    worksheet.Cells["A1"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                    worksheet.Cells["B1"].Value = startDate.ToString("dd/MM/yyyy");
                    worksheet.Cells["B1"].Style.Font.Size = 12;
                    worksheet.Cells["B1"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                }

                // Only multi-date keys get the To row, with the label in A4 and endDate in B4. The
                // values that single-date keys pass as endDate, such as DateTime.Now, never reach
                // the sheet.
                if (report != "productHourlySales" && report != "stock" && report != "reservations" && report != "salesday" && report != "stockReset" && report != "deliveryClients" && report != "salesbook" && report != "purchasebook" && report != "stockThreshold" && report != "productTransactions" && report != "products")
                {
                    worksheet.Cells["A4"].Value = _posConfig.Localizator.Get("Deri me daten:", _posConfig.LanguageCode);
                    worksheet.Cells["A4"].Style.Font.Size = 12;
                    worksheet.Cells["A4"].Style.Font.Bold = true;
                    worksheet.Cells["A4"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                    worksheet.Cells["B4"].Value = endDate.ToString("dd/MM/yyyy");
                    worksheet.Cells["B4"].Style.Font.Size = 12;
                    worksheet.Cells["B4"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                }
                else if (report == "salesbook" || report == "purchasebook")
                {
                    // Book keys place the To label in D1 and endDate in E1, so both dates share
                    // row 1.
                    worksheet.Cells["D1"].Value = _posConfig.Localizator.Get("Deri me daten:", _posConfig.LanguageCode);
                    worksheet.Cells["D1"].Style.Font.Size = 12;
                    worksheet.Cells["D1"].Style.Font.Bold = true;
                    worksheet.Cells["D1"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                    worksheet.Cells["E1"].Value = endDate.ToString("dd/MM/yyyy");
                    worksheet.Cells["E1"].Style.Font.Size = 12;
                    worksheet.Cells["E1"].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                }

                // Each known key sets the file name and the localized title in A1. Keys with no
                // branch here, such as productBetweenHoursSales, returnedProducts, tableTransfers
                // and regularinvoicesprodcuts, leave A1 without text.
                if (report == "handouts")
                {
                    fileName = "raporti_barazimeve.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i barazimeve", _posConfig.LanguageCode);
                }
                else if (report == "sales")
                {
                    fileName = "raporti_shitjeve.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i shitjeve", _posConfig.LanguageCode);
                }
                else if (report == "productSales")
                {
                    fileName = "raporti_shitjeve_produkt.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i shitjeve sipas produktit", _posConfig.LanguageCode);
                }
                else if (report == "productHourlySales")
                {
                    fileName = "raporti_shitjeve_produkt_sipas_ores.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i shitjeve te produktit sipas ores", _posConfig.LanguageCode);
                }
                else if (report == "purchases")
                {
                    fileName = "raporti_blerjeve.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i blerjeve", _posConfig.LanguageCode);
                }
                else if (report == "purchasesProducts")
                {
                    fileName = "raporti_blerjeve_produkt.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i blerjeve produkt", _posConfig.LanguageCode);
                }
                else if (report == "stockChange")
                {
                    fileName = "raporti_ndryshimit_stokut.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i ndryshimit te stokut", _posConfig.LanguageCode);
                }
                else if (report == "stock")
                {
                    fileName = "raporti_stokut.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i stokut", _posConfig.LanguageCode);
                }
                else if (report == "employeeRank")
                {
                    fileName = "raporti_rangimit_punetorit.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i rangimit te punetoreve", _posConfig.LanguageCode);
                }
                else if (report == "delivery")
                {
                    fileName = "raporti_delivery.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i delivery", _posConfig.LanguageCode);
                }
                else if (report == "compoundItem")
                {
                    fileName = "raporti_perberesave.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i perberesave te shitur", _posConfig.LanguageCode);
                }
                else if (report == "clientSales")
                {
                    fileName = "raporti_klientave.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i klientave", _posConfig.LanguageCode);
                }
                else if (report == "damages")
                {
                    fileName = "raporti_demtimeve.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i demtimeve", _posConfig.LanguageCode);
                }
                else if (report == "salesday")
                {
                    fileName = "raporti_fillimit_mbarimit.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i fillimit/mbarimit", _posConfig.LanguageCode);
                }
                else if (report == "salesByCategory")
                {
                    fileName = "raporti_shitjeve_sipas_kategorise.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i shitjeve sipas kategorise", _posConfig.LanguageCode);
                }
                else if (report == "stockReset")
                {
                    fileName = "prerja_e_stokut.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Prerja e stokut", _posConfig.LanguageCode);
                }
                else if (report == "staff")
                {
                    fileName = "raporti_staf.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti per staf", _posConfig.LanguageCode);
                }
                else if (report == "salesByMaker")
                {
                    fileName = "raporti_shitjeve_sipas_prodhuesit.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti shitjeve sipas prodhuesit", _posConfig.LanguageCode);
                }
                else if (report == "deliveryClients")
                {
                    fileName = "raporti_delivery_klientave.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i delivery klientave", _posConfig.LanguageCode);
                }
                else if (report == "salesbyingredients")
                {
                    fileName = "raporti_delivery_klientave.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i produkteve sipas perberesave/shtojcave", _posConfig.LanguageCode);
                }
                else if (report == "stockThreshold")
                {
                    fileName = "raporti_limitit_stokut.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i limitit te stokut", _posConfig.LanguageCode);
                }
                else if (report == "productTransactions")
                {
                    fileName = "raporti_transaksionet_produktit.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i transaksioneve te produktit", _posConfig.LanguageCode);
                }
                else if (report == "regularinvoices")
                {
                    fileName = "raporti_faturave_rregullta.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i faturave te rregullta", _posConfig.LanguageCode);
                }
                else if (report == "products")
                {
                    fileName = "lista_produkteve.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Lista e produkteve", _posConfig.LanguageCode);
                }
                else if (report == "paymentMethods")
                {
                    fileName = "raporti_shitjeve_menyres_pageses.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i shitjeve sipas menyres se pageses", _posConfig.LanguageCode);
                }
                else if (report == "vatSales")
                {
                    fileName = "raporti_shitjeve_sipas_tvsh.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i shitjeve sipas TVSH", _posConfig.LanguageCode);
                }
                else if (report == "salesOrderDuePayments")
                {
                    fileName = "raporti_borxhit.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Raporti i borxhit", _posConfig.LanguageCode);
                }
                else if (report == "reservations")
                {
                    fileName = "rezervimet.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Rezervimet", _posConfig.LanguageCode);
                }
                else if (report == "reservationsReport")
                {
                    fileName = "raporti_rezervimet.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Rezervimet", _posConfig.LanguageCode);
                }
                else if (report == "audit")
                {
                    fileName = "audit.xlsx";
                    worksheet.Cells["A1"].Value = _posConfig.Localizator.Get("Auditimi", _posConfig.LanguageCode);
                }

                // Header i goes to row 6, column i + 1, so an array of length n covers columns 1
                // to n. For example, the 19 handout headers fill A6 to S6.
                for (int i = 0; i < headers.Length; i++)
                {
                    var header = headers[i];

                    worksheet.Cells[6, i + 1].Value = header;
                    worksheet.Cells[6, i + 1].Style.Font.Size = 12;
                    worksheet.Cells[6, i + 1].Style.Font.Bold = true;
                    worksheet.Cells[6, i + 1].Style.Border.Top.Style = ExcelBorderStyle.Hair;
                }

                // results is dynamic, so Count and the indexer are resolved at run time, and a
                // result type without them fails with a runtime binder exception. A count of zero
                // produces a sheet with only the title, dates and headers.
                for (var j = 0; j < results.Count; j++)
                {
                    // Data starts one row under the headers: j = 0 goes to row 7 and j = 2 goes to
                    // row 9.
                    int row = 6 + (j + 1);
                    // col counts the fields already handled. Every field, empty or not, advances
                    // one column, so the k-th field lands in column k under the k-th header.
                    int col = 0;

                    foreach (var field in fields)
                    {
                        if (field != "")
                        {
                            // The property is looked up by exact name on the runtime type of each
                            // row, so rows of any class work as long as that name exists on them.
                            var value = results[j].GetType().GetProperty(field).GetValue(results[j], null);
                            col++;

                            // DateTime values become text rather than Excel dates. A nullable
                            // DateTime that has a value boxes to DateTime and takes this branch,
                            // while null falls to the last branch and leaves the cell empty.
                            if (value != null && value.GetType() == typeof(DateTime))
                            {
                                // Book keys drop the time. Every other report prints day, month,
                                // year, hour and minute.
                                if (report == "salesbook" || report == "purchasebook")
                                {
                                    worksheet.Cells[row, col].Value = value.ToString("dd.MM.yyyy");
                                }
                                else
                                {
                                    worksheet.Cells[row, col].Value = value.ToString("dd/MM/yyyy HH:mm");
                                }
                            }
                            else if (value != null && value.GetType() == typeof(double))
                            {
                                // Only a double is rounded, to two places, so 7.1299 becomes 7.13.
                                // Math.Round uses round-half-to-even by default, and decimal or
                                // float values skip this branch and are written unrounded.
                                worksheet.Cells[row, col].Value = Math.Round(value, 2);
                            }
                            else
                            {
                                // Any other value, including null, is handed to EPPlus unchanged.
                                worksheet.Cells[row, col].Value = value;
                            }

                            // Font size 12 is set only on cells that received a field value.
                            worksheet.Cells[row, col].Style.Font.Size = 12;
                        }
                        else
                        {
                            // An empty field in the first position numbers the row for the book
                            // keys, starting at 1 for the first data row. For other keys the
                            // column is simply left blank.
                            if (col == 0)
                            {
                                if (report == "salesbook" || report == "purchasebook")
                                {
                                    worksheet.Cells[row, col + 1].Value = j + 1;
                                    worksheet.Cells[row, col + 1].Style.Font.Size = 12;
                                }
                            }

                            // The column still advances, so empty fields act as spacers and keep
                            // later values under their headers.
                            col++;
                        }
                    }
                }
                // Serialized while the package is still open. After the using block only the byte
                // array remains.
                excelBytes = package.GetAsByteArray();
            }

            // A null or zero-length result throws DralazaGeneralException with the message File
            // not found instead of returning an empty string.
            if (excelBytes == null || excelBytes.Length == 0)
                throw new DralazaGeneralException("File not found");

            // The caller receives Base64 text, not a file stream, and has to decode it to bytes to
            // get the .xlsx content.
            base64Excel = Convert.ToBase64String(excelBytes);

            return base64Excel;
        }

        /// <summary>
        /// Fills a template workbook for the sales book or the purchase book and returns it as
        /// Base64. The key picks LSH.xlsx or LB.xlsx from TemplateReports under the process working
        /// directory. Data starts at row 4, and rows 1 to 3 are left as the template has them.
        /// </summary>
        private string DownloadPurchaseSalesBook([FromRoute] string report, DateTime startDate, DateTime endDate, string[] headers, string[] fields, dynamic results)
        {
            var fileName = "";
            if(report == "salesbook")
            {
                fileName = "LSH.xlsx";
            }
            else if(report == "purchasebook")
            {
                fileName = "LB.xlsx";
            }

            // Directory.GetCurrentDirectory returns the process working directory, which need not
            // be the application folder, so the template must be found under TemplateReports
            // relative to it.
            System.IO.FileInfo template = new FileInfo(Path.Combine(Directory.GetCurrentDirectory(), "TemplateReports", fileName));
            byte[] excelBytes;
            string base64Excel;

            // Opening the package from a FileInfo loads the template's content for editing.
            using (var package = new ExcelPackage(template))
            {
                // Data goes into the worksheet at index 0 of the template.
                var worksheet = package.Workbook.Worksheets[0];
                
                for (var j = 0; j < results.Count; j++)
                {
                    // j = 0 writes row 4, so the first three rows of the template stay as loaded.
                    int row = 3 + (j + 1);
                    int col = 0;

                    foreach (var field in fields)
                    {
                        if (field != "")
                        {
                            // The same exact-name reflection lookup as in Download, so every
                            // non-empty field must exist on the book row type.
                            var value = results[j].GetType().GetProperty(field).GetValue(results[j], null);
                            col++;

                            // Both book keys always take the dd.MM.yyyy branch. The format with
                            // time is reached only by other keys.
                            if (value != null && value.GetType() == typeof(DateTime))
                            {
                                if (report == "salesbook" || report == "purchasebook")
                                {
                                    worksheet.Cells[row, col].Value = value.ToString("dd.MM.yyyy");
                                }
                                else
                                {
                                    worksheet.Cells[row, col].Value = value.ToString("dd/MM/yyyy HH:mm");
                                }
                            }
                            else if (value != null && value.GetType() == typeof(double))
                            {
                                // An exact zero becomes an empty cell, so the book shows blanks
                                // instead of zeros. The test runs before rounding, so 0.004 is
                                // still written, as 0.
                                worksheet.Cells[row, col].Value = value != 0 ? Math.Round(value, 2) : null;
                            }
                            else
                            {
                                worksheet.Cells[row, col].Value = value;
                            }

                            worksheet.Cells[row, col].Style.Font.Size = 12;
                        }
                        else
                        {
                            if (col == 0)
                            {
                                if (report == "salesbook" || report == "purchasebook")
                                {
                                    // The leading empty field numbers the rows 1, 2, 3 and so on
                                    // in column A.
                                    worksheet.Cells[row, col + 1].Value = j + 1;
                                    worksheet.Cells[row, col + 1].Style.Font.Size = 12;
                                }
                            }
                            // As in Download, the column advances even for empty fields, so the
                            // traced positions in the field arrays hold.
                            col++;
                        }
                    }
                }
                excelBytes = package.GetAsByteArray();
            }

            // The same guard as in Download: a null or empty byte array throws
            // DralazaGeneralException rather than returning empty Base64.
            if (excelBytes == null || excelBytes.Length == 0)
                throw new DralazaGeneralException("File not found");

            base64Excel = Convert.ToBase64String(excelBytes);

            return base64Excel;
        }
    }
}
