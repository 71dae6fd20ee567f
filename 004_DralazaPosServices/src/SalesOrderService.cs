/*
 * Manages point-of-sale sales orders. It lists orders for a table and employee, creates draft
 * orders with a number that runs per business day, updates an existing order field by field,
 * closes an order with its payment and printing, and deletes orders. Most reads and writes go
 * through the sales order repository. Details is the shared loader that Update builds on, and
 * SearchPOS reuses Create to open an order when none exists. The business day turns over at 05:30,
 * so orders placed after midnight keep the previous day's numbering.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Helpers;
using Dralaza.Pos.Services.Contracts;
using System.Drawing.Printing;
using System.Linq.Expressions;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        private readonly ISalesOrderRepository _repository;
        private readonly ISalesOrderItemService _salesOrderItemService;
        private readonly IProductItemRepository _productItemRepository;
        private readonly IProductService _productService;
        private readonly IProductRepository _productRepository;
        private readonly IEmployeeService _employeeService;
        private readonly IPosConfigurationRepository _posConfigurationRepository;
        private readonly ITableService _tableService;
        private readonly IPaymentRepository _paymentRepository;
        private readonly IInvoiceClientService _invoiceClientService;
        private readonly IGeneralPrinterService _generalPrinterService;
        private readonly IDisplayRepository _displayRepository;
        private readonly IDocumentRepository _documentRepository;
        private readonly IProductCategoryRepository _productCategoryRepository;
        /// <summary>
        /// Provides the localizer and language code used for the table-ownership error in
        /// SearchPOS.
        /// </summary>
        private readonly PosConfig _posConfig;

        /// <summary>
        /// Stores each supplied dependency in its matching field. No argument is checked for null
        /// here, so a null only shows up when a member that uses it runs.
        /// </summary>
        public SalesOrderService(
            ISalesOrderRepository repository,
            ISalesOrderItemService salesOrderItemService,
            IProductService productService,
            IEmployeeService employeeService,
            IPosConfigurationRepository posConfigurationRepository,
            IProductRepository productRepository,
            IProductItemRepository productItemRepository,
            ITableService tableService,
            IPaymentRepository paymentRepository,
            IInvoiceClientService invoiceClientService, IGeneralPrinterService generalPrinterService, IDisplayRepository displayRepository, PosConfig posConfig, IDocumentRepository documentRepository, IProductCategoryRepository productCategoryRepository)
        {
            _repository = repository;
            _salesOrderItemService = salesOrderItemService;
            _productService = productService;
            _employeeService = employeeService;
            _posConfigurationRepository = posConfigurationRepository;
            _productRepository = productRepository;
            _productItemRepository = productItemRepository;
            _tableService = tableService;
            _paymentRepository = paymentRepository;
            _invoiceClientService = invoiceClientService;
            _generalPrinterService = generalPrinterService;
            _displayRepository = displayRepository;
            _posConfig = posConfig;
            _documentRepository = documentRepository;
            _productCategoryRepository = productCategoryRepository;
        }
        /// <summary>
        /// Passes straight through to the repository, which decides what each filter value selects.
        /// </summary>
        public IEnumerable<SalesOrder> Search(Guid tableId, Guid employeeId, int filter = 0)
        {
            var salesorders = _repository.GetOrders(tableId, employeeId, filter);
            return salesorders;
        }


        /// <summary>
        /// For non-admins, first checks that the table belongs to the calling employee. If no order
        /// is found for a known employee, it creates a fresh draft order and returns it as a
        /// one-element list, so the caller always gets an order to work on.
        /// </summary>
        public IEnumerable<SalesOrder> SearchPOS(Guid tableId, Guid employeeId, bool IsAdmin, int filter = 0)
        {
            // The check runs only when the caller is not an admin and both a table and an employee
            // are given. An empty employee id skips it.
            if (!IsAdmin && !tableId.IsNullOrEmpty() && employeeId != Guid.Empty)
            {
                var employeeIdTable = _tableService.GetEmployeeIdTable(tableId, employeeId);
                if (employeeIdTable != employeeId)
                {
                    // The message text is passed with the configured language code to the
                    // localizer, and the exception stops the search before any order is read.
                    throw new DralazaGeneralException(_posConfig.Localizator.Get("Tavolina eshte zene",_posConfig.LanguageCode));
                }
            }

            var salesorders = _repository.GetOrders(tableId, employeeId, filter);
            // An empty table id still creates an order here, because Create turns an empty TableId
            // into null.
            if (!salesorders.Any() && employeeId != Guid.Empty)
            {
                // This Id is replaced inside Create, which always assigns a new Guid.
                var salesOrder = new SalesOrder { Id = Guid.NewGuid(), TableId = tableId, EmployeeId = employeeId };
                return new List<SalesOrder> { Create(salesOrder) }.AsEnumerable();
            }

            return salesorders;
        }

        /// <summary>
        /// Compares only the date part of each order's Date with date, so a date that carries a
        /// time of day matches nothing. Drafts (None), Clockout and Closed orders are left out, and
        /// results are sorted newest-updated first.
        /// </summary>
        public IEnumerable<SalesOrder> SearchByDate(Guid tableId, DateTime date)
        {
            var query = _repository.Search()
                .Include(e => e.Employee)
                .Include(e => e.Table)
                .Include(e => e.SalesOrderItems)
                .ThenInclude(c => c.Product)
                .ThenInclude(e => e.Vat)
                .Where(e => e.Date.Value.Date == date)
                .OrderByDescending(e => e.LastUpdated);
            // An empty table id returns matching orders from every table. Otherwise the results
            // are limited to that table.
            if (tableId.IsNullOrEmpty())
            {
                return query
                        .Where(e => e.Status != DocumentStatus.None && e.Status != DocumentStatus.Clockout && e.Status != DocumentStatus.Closed)
                        .OrderByDescending(e => e.LastUpdated);
            }
            else
            {
                return query
                     .Where(e => e.TableId == tableId)
                     .Where(e => e.Status != DocumentStatus.None && e.Status != DocumentStatus.Clockout && e.Status != DocumentStatus.Closed)
                     .OrderByDescending(e => e.LastUpdated);
            }
        }

        public SalesOrder Details(Guid id)
        {
            // FirstOrDefault returns null for an unknown id, and that null is returned to the
            // caller.
            var salesOrder = _repository.Search()
                  .Include(e => e.Employee)
                  .Include(e => e.Table)
                  .Include(e => e.SalesOrderItems)
                  .ThenInclude(c => c.Product)
                  .ThenInclude(e => e.Vat)
                  .FirstOrDefault(e => e.Id == id);

            if (salesOrder == null)
            {
                return null;
            }

            // Replaces the loaded item collection with a new list that drops combo items and is
            // sorted by IndexNumber. Update relies on this shape being loaded, not saved back.
            salesOrder.SalesOrderItems = salesOrder.SalesOrderItems.Where(soi => soi.IsComboItem == false).OrderBy(e => e.IndexNumber).ToList();
            // Only the first payment whose DocumentId equals the order id is attached. With no
            // payment, Payment keeps whatever the query loaded.
            var payment = _paymentRepository.Search().FirstOrDefault(e => e.DocumentId == salesOrder.Id);
            if (payment != null)
            {
                salesOrder.Payment = payment;
            }

            return salesOrder;
        }

        /// <summary>
        /// Returns the DeviceId of the first order with this ClId, or null when no order has it.
        /// </summary>
        public string GetCurrentDeviceIdByClId(Guid ClId)
        {
            var SalesOrdersDeviceId = _repository.Search(so => so.Where(g => g.ClId == ClId)).Select(g => g.DeviceId).FirstOrDefault();
            return SalesOrdersDeviceId;
        }

        /// <summary>
        /// Always overwrites Id, Number, Code and Date. For example, if today's highest number is
        /// 2, the new order gets Number 3 and Code DRAFT#3. The number is computed before the
        /// repository clock-in check runs with the order's ClId.
        /// </summary>
        public SalesOrder Create(SalesOrder salesOrder)
        {
            salesOrder.Id = Guid.NewGuid();

            int getNumber = Number();
            _repository.CheckStatusClockIn(salesOrder.ClId);
            salesOrder.Code = $"DRAFT#{getNumber}";
            salesOrder.Number = getNumber;
            salesOrder.Date = DateTime.Now;
            // Any status other than Clockout is forced to None, so a caller cannot create an order
            // directly in another state.
            if (salesOrder.Status == DocumentStatus.Clockout)
            {
                salesOrder.Status = DocumentStatus.Clockout;
            }
            else
            {
                salesOrder.Status = DocumentStatus.None;
            }
            salesOrder.IsValid();
            // Normalises an empty table id to null before saving.
            if (salesOrder.TableId.IsNullOrEmpty())
            {
                salesOrder.TableId = null;
            }

            return _repository.Create(salesOrder);
        }

        /// <summary>
        /// The repository performs the close. Printing happens only after that call returns, so an
        /// exception from the repository prevents any printing.
        /// </summary>
        public CloseOrderModel Close(SalesOrderFetchModel salesOrderObj, Payment paymentObj, InvoiceClient invoiceClient, int filter, bool FromClockOut)
        {
            var closersults = _repository.Close(salesOrderObj, paymentObj, invoiceClient, filter, FromClockOut);



            // A regular invoice prints the coupon for this single order, with an empty id list and
            // multiple-orders off.
            if (paymentObj.RegularInvoice)
            {
                PrintRegularCoupon(salesOrderObj.Id, invoiceClient, new List<Guid>(), false);

            }

            // Extra print data returned by the close is sent on only when the list has entries.
            if (closersults.printData.Any())
                PrintOuterServiceData(closersults.printData);





            return closersults;
        }

        /// <summary>
        /// Creates or updates the invoice client, then prints, and returns the client id. A new
        /// client's id comes from the created entity.
        /// </summary>
        public Guid PrintInvoice(Guid salesOrderId, InvoiceClient invoiceClient, List<Guid> multipleOrdersIds, bool multipleOrders = false)
        {
            // An empty id means the client is new. Any other id is treated as an existing client
            // and updated in place.
            if (invoiceClient.Id == Guid.Empty)
            {
                invoiceClient = _invoiceClientService.Create(invoiceClient);
            }
            else
            {
                _invoiceClientService.Update(invoiceClient.Id, invoiceClient);
            }




            PrintRegularCoupon(salesOrderId, invoiceClient, multipleOrdersIds, multipleOrders);

            return invoiceClient.Id;
        }

        /// <summary>
        /// Returns the highest number in the current business day plus one, or 1 if the day has no
        /// orders yet. For example, with numbers 1, 2 and 5 already used, it returns 6, because it
        /// uses the maximum and not the count.
        /// </summary>
        private int Number()
        {
            // The business day starts at 05:30 today. lastDay is 05:30 on the previous day.
            var cutLineHour = DateTime.Today.AddHours(5.5);
            var lastDay = DateTime.Today.AddDays(-1).AddHours(5.5);

            // At 09:00 only orders dated from today's 05:30 onward count. At 02:00 the window is
            // yesterday 05:30 up to today 05:30.
            if (DateTime.Now >= cutLineHour)
            {

                var numbersForCurrentDay = _repository.Search()
                .Where(e => e.Date >= cutLineHour)
                .Select(e => e.Number)
                .ToList();



                if (numbersForCurrentDay.Any())
                    return numbersForCurrentDay.Max() + 1;
            }
            else
            {
                // Both ends are inclusive, so an order stamped exactly at 05:30 today also falls
                // in this window.
                var numbersFromAnotherDay = _repository.Search()
                .Where(e => e.Date >= lastDay && e.Date <= cutLineHour)
                .Select(e => e.Number)
                .ToList();



                if (numbersFromAnotherDay.Any())
                    return numbersFromAnotherDay.Max() + 1;
            }



            // Reached when the window holds no orders, so numbering restarts at 1 each business
            // day.
            return 1;
        }

        /// <summary>
        /// Loads through Details and returns null for an unknown id. Only fields that differ are
        /// copied. For many fields a null incoming value means "keep as is". Changes to delivery
        /// type, table or employee are also sent to the display repository.
        /// </summary>
        public SalesOrder Update(Guid id, SalesOrder salesOrder, bool updateDeviceId = false)
        {


            var existingSalesOrder = Details(id);
            if (existingSalesOrder == null)
            {
                return null;
            }
            var changedTable = false;
            // An empty incoming description is ignored, so a description cannot be cleared through
            // this method.
            if (!salesOrder.Description.IsNullOrEmpty() && existingSalesOrder.Description != salesOrder.Description)
            {
                existingSalesOrder.Description = salesOrder.Description;
            }
            // Compared directly, so the incoming value always wins when it differs.
            if (existingSalesOrder.DeliveryType != salesOrder.DeliveryType)
            {
                existingSalesOrder.DeliveryType = salesOrder.DeliveryType;
                changedTable = true;
            }

            // Unlike the flag fields below, DeliveryLocation and DeliveryClientId are copied even
            // when the incoming value is null, so they can be cleared.
            if (existingSalesOrder.DeliveryLocation != salesOrder.DeliveryLocation)
            {
                existingSalesOrder.DeliveryLocation = salesOrder.DeliveryLocation;
            }
            if (existingSalesOrder.DeliveryClientId != salesOrder.DeliveryClientId)
            {
                existingSalesOrder.DeliveryClientId = salesOrder.DeliveryClientId;
            }


            // StatusDocumentUpdate decides whether the change from the stored status to the
            // requested one is allowed. If it is not, the stored status stays.
            if (StatusDocumentUpdate(existingSalesOrder.Status, salesOrder.Status))
            {
                existingSalesOrder.Status = salesOrder.Status;
            }

            if (existingSalesOrder.IssuedFiscal != salesOrder.IssuedFiscal)
            {
                // The new value comes from IssuedFiscal, which combines the stored and incoming
                // flags instead of copying the incoming one.
                existingSalesOrder.IssuedFiscal = IssuedFiscal(existingSalesOrder.IssuedFiscal, salesOrder.IssuedFiscal);
            }

            // Setting Table to null drops the loaded navigation, so it no longer points at the old
            // table once TableId changes.
            if (!salesOrder.TableId.IsNullOrEmpty() && (existingSalesOrder.TableId != salesOrder.TableId))
            {
                existingSalesOrder.TableId = salesOrder.TableId;
                existingSalesOrder.Table = null;
                changedTable = true;
            }

            if (!salesOrder.EmployeeId.IsNullOrEmpty() && existingSalesOrder.EmployeeId != salesOrder.EmployeeId)
            {
                existingSalesOrder.EmployeeId = salesOrder.EmployeeId;
                // The guard already required a non-empty incoming id, so the employee lookup
                // branch is the one taken.
                existingSalesOrder.Employee = existingSalesOrder.EmployeeId.IsNullOrEmpty() ? null : _employeeService.Details(salesOrder.EmployeeId.Value);
                changedTable = true;
            }

            if (existingSalesOrder.DeliveryCompleted != salesOrder.DeliveryCompleted)
            {

                existingSalesOrder.DeliveryCompleted = salesOrder.DeliveryCompleted;
            }


            if (existingSalesOrder.DeliveryEmployeeId != salesOrder.DeliveryEmployeeId)
            {
                existingSalesOrder.DeliveryEmployeeId = salesOrder.DeliveryEmployeeId;
            }

            // A null in any of these nullable fields leaves the stored value unchanged.
            if (existingSalesOrder.ReturnFlag != salesOrder.ReturnFlag && salesOrder.ReturnFlag != null)
            {
                existingSalesOrder.ReturnFlag = salesOrder.ReturnFlag;
            }

            if (existingSalesOrder.ClientId != salesOrder.ClientId && salesOrder.ClientId != null)
            {
                existingSalesOrder.ClientId = salesOrder.ClientId;
            }

            if (existingSalesOrder.DamagedFlag != salesOrder.DamagedFlag && salesOrder.DamagedFlag != null)
            {
                existingSalesOrder.DamagedFlag = salesOrder.DamagedFlag;
            }

            if (existingSalesOrder.StaffFlag != salesOrder.StaffFlag && salesOrder.StaffFlag != null)
            {
                existingSalesOrder.StaffFlag = salesOrder.StaffFlag;
            }

            if (existingSalesOrder.ApprovedBy != salesOrder.ApprovedBy && salesOrder.ApprovedBy != null)
            {
                existingSalesOrder.ApprovedBy = salesOrder.ApprovedBy;
            }

            // Both null and Guid.Empty are ignored, so an invoice client link cannot be removed
            // here.
            if (existingSalesOrder.InvoiceClientId != salesOrder.InvoiceClientId && salesOrder.InvoiceClientId != null && salesOrder.InvoiceClientId != Guid.Empty)
            {
                existingSalesOrder.InvoiceClientId = salesOrder.InvoiceClientId;
            }


            if (existingSalesOrder.RegularInvoiceNumber != salesOrder.RegularInvoiceNumber && salesOrder.RegularInvoiceNumber != null)
            {
                existingSalesOrder.RegularInvoiceNumber = salesOrder.RegularInvoiceNumber;
            }



            if (!salesOrder.ClId.IsNullOrEmpty() && (existingSalesOrder.ClId != salesOrder.ClId))
            {
                existingSalesOrder.ClId = salesOrder.ClId;

            }



            // DeviceId is copied only on request, and then even a null value overwrites it.
            if (updateDeviceId)
            {
                existingSalesOrder.DeviceId = salesOrder.DeviceId;
            }


            // Clears the items that Details filtered and sorted, so they are not passed back to
            // the repository.
            existingSalesOrder.SalesOrderItems = null;


            // Stamped on every update. SearchByDate sorts by this value.
            existingSalesOrder.LastUpdated = DateTime.Now;

            existingSalesOrder.IsValid();


            if (changedTable)
            {
                // Receives the incoming table and employee ids rather than the merged values on
                // the existing order.
                _displayRepository.TransferOrDeliveryTypeDisplayScreenOrder(existingSalesOrder.Id, salesOrder.TableId, salesOrder.EmployeeId, salesOrder.DeliveryType);

            }
            return _repository.Update(existingSalesOrder);

        }

        /// <summary>
        /// Passes straight through to the repository.
        /// </summary>
        public void Delete(Guid id)
        {
            _repository.Delete(id);
        }


    }
}
