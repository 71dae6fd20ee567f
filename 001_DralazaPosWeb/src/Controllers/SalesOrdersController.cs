/*
 * Exposes the point-of-sale sales-order HTTP API under api/sales/orders by turning each route into
 * a call on the injected order service, or in a few cases the order-item service, the SignalR hub
 * context or AutoMapper. Most actions are thin pass-throughs: route, query and body values go
 * straight to one service method, and its result comes back unchanged or mapped to SalesOrderModel
 * through SalesOrderMapper. CreateBulkFastConfig is the one action that chains several steps and
 * reports each step's outcome: create items, change status, print, close with a payment, then
 * fiscalize or print the total. Every action needs an authenticated user through the class-level
 * Authorize, and many add a named read, write or delete policy. The controller holds only its
 * injected dependencies, so it keeps no state between requests.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Web.Models.Mappers;
using Dralaza.Pos.Web.SqlBroker;
using System;
using System.Collections.Generic;
using System.Linq;

using AutoMapper;

namespace Dralaza.Pos.Web.Controllers
{
    [Route("api/sales/orders")]
    [Authorize]
    public class SalesOrdersController : Controller
    {
        /// <summary>
        /// Nearly every action delegates to this service; the controller only adapts HTTP input to
        /// its parameters.
        /// </summary>
        private readonly ISalesOrderService _service;
        /// <summary>
        /// The hub context lets an ordinary request push a message to SignalR clients without
        /// running inside the hub; only mirrorScreen uses it.
        /// </summary>
        private readonly IHubContext<OrderScreenMirrorHub> _contextScreenMirror;
        /// <summary>
        /// Used only by CreateBulkFastConfig, to store items before the order itself is updated or
        /// closed.
        /// </summary>
        private readonly ISalesOrderItemService _salesOrderItemService;
        /// <summary>
        /// Handed to SalesOrderMapper and also used directly to convert invoice-client models into
        /// InvoiceClient entities.
        /// </summary>
        private readonly IMapper _mapper;

        public SalesOrdersController(IMapper mapper, ISalesOrderService service, ISalesOrderItemService salesOrderItemService, IHubContext<OrderScreenMirrorHub> contextScreenMirror)
        {
            _mapper = mapper;
            _service = service;
            _salesOrderItemService = salesOrderItemService;
            _contextScreenMirror = contextScreenMirror;
        }

        [HttpGet("table/{tableId}/{filter}/{employeeId}")]
        [Authorize(Policy = "salesorders.read")]
        public IEnumerable<SalesOrderModel> Search([FromRoute] Guid tableId, Guid employeeId, int filter)
        {
            // employeeId and filter carry no binding attribute, but their names match route
            // tokens, so ASP.NET Core still binds them from the route.
            return SalesOrderMapper.Map(_service.Search(tableId, employeeId, filter), _mapper);
        }

        [HttpGet("table/{tableId}/{filter}/{employeeId}/{status}")]
        [Authorize(Policy = "salesorders.read")]
        public IEnumerable<SalesOrderModel> SearchPOS([FromRoute] Guid tableId, [FromRoute] Guid employeeId, [FromRoute]int filter, [FromRoute]bool status)
        {
            // The status route segment is handed to the service as its IsAdmin flag.
            return SalesOrderMapper.Map(_service.SearchPOS(tableId, employeeId, IsAdmin: status, filter: filter), _mapper);
        }

        [HttpGet("table/{tableId}/{filter}/{employeeId}/{status}/fetch/{deviceId}/{clid}")]
        [Authorize(Policy = "salesorders.read")]
        public List<SalesOrderFetchModel> GetOrdersGrouped([FromRoute] Guid tableId, [FromRoute] Guid employeeId, [FromRoute] int filter, [FromRoute] bool status, [FromRoute] string deviceId, [FromRoute] Guid? clid)
        {
            // Returns the service's grouped fetch models as they are, without SalesOrderMapper;
            // deviceId and the optional clid pass through unchanged.
            return _service.GetOrdersGroupedOrCreateOne(tableId, employeeId, filter, status, deviceId, clid);
        }

        [HttpGet("searchByDate/{tableId}/{date}")]
        [Authorize(Policy = "salesorders.read")]
        public IEnumerable<SalesOrderModel> SearchByDate([FromRoute] Guid tableId, [FromRoute] DateTime date)
        {
            return SalesOrderMapper.Map(_service.SearchByDate(tableId, date), _mapper);
        }

        [HttpGet("searchLiveTicker/{tableId}/{date}/{paginationValue}/{searchValue}/{clientSearch}/{salesDayFilter}/{staffFilter}/{employeeId}/{deliveryFilter}")]
        [Authorize(Policy = "salesorders.read")]
        public List<SalesOrderFetchModelLiveTicker> SearchLiveTicker([FromRoute] Guid tableId, [FromRoute] DateTime date, [FromRoute] DateTime? paginationValue, [FromRoute] string searchValue, [FromRoute] bool clientSearch, bool salesDayFilter, bool staffFilter, Guid? employeeId, bool deliveryFilter)
        {
            // The final false is what separates this call from SearchLiveTickerMobile, which
            // passes true; salesDayFilter, staffFilter, employeeId and deliveryFilter bind from
            // the route by name.
            return _service.GetLiveTicker(tableId, date, paginationValue, searchValue, clientSearch, salesDayFilter, staffFilter, employeeId, deliveryFilter, false);
        }

        [HttpGet("liveTickerMobile/{employeeId}")]
        [Authorize(Policy = "salesorders.read")]
        public List<SalesOrderFetchModelLiveTicker> SearchLiveTickerMobile(Guid? employeeId)
        {
            // The mobile variant fixes every filter: no table, the server's local current time as
            // the date, no pagination, empty search text and all boolean filters false, so only
            // employeeId varies.
            return _service.GetLiveTicker(tableId: null, date: DateTime.Now, PaginationValue: null, "", false, false, false, employeeId, false, true);
        }

        [HttpGet("{id}")]
        [Authorize(Policy = "salesorders.read")]
        public SalesOrderFetchModel Details([FromRoute] Guid id)
        {
            return _service.GetOrder(id);
        }

        [HttpPost("splitorder/{printAfterOrder}/{isAdmin}")]
        [Authorize(Policy = "salesorderitems.write")]
        public IEnumerable<SalesOrder> SplitOrder([FromBody] IEnumerable<SalesOrder> list, [FromRoute] bool isAdmin, bool printAfterOrder = false)
        {
            // printAfterOrder defaults to false in the signature, but the route template requires
            // that segment, so the URL value is what reaches SplitOrders.
            return _service.SplitOrders(list, isAdmin, printAfterOrder);
        }

        [HttpPost]
        [Authorize(Policy = "salesorders.write")]
        public SalesOrderFetchModel Create([FromBody] SalesOrder salesOrder)
        {
            return _service.CreateOrder(salesOrder);
        }

        [HttpPut("{id}")]
        [Authorize(Policy = "salesorders.write")]
        public SalesOrderModel Update([FromRoute] Guid id, [FromBody] SalesOrderModel model)
        {
            // IsValid runs on the incoming model before it is mapped to an entity and saved; the
            // saved entity is then mapped back to a SalesOrderModel for the response.
            model.IsValid();
            return SalesOrderMapper.Map(_service.Update(id, SalesOrderMapper.Map(model)), _mapper);
        }

        [HttpPost("createBulk/{salesOrderId}/{employeeId}/{status}/{staffFlag}/{currentEmployeeId}/{deviceId}/{clid}/{filter}/{paymentMethod}/{damageFlag}/{statusPayment}")]
        [Authorize(Policy = "salesorderitems.write")]
        public dynamic CreateBulkFastConfig([FromRoute] Guid salesOrderId,
                                            [FromRoute] Guid employeeId,
                                            [FromBody] FastConfigModel fastConfigModel,
                                            [FromRoute] bool status,
                                            [FromRoute] string deviceId,
                                            [FromRoute] Guid currentEmployeeId,
                                            [FromRoute] Guid? clid,
                                            [FromRoute] int filter,
                                            [FromRoute] bool damageFlag,
                                            [FromRoute] PaymentMethod paymentMethod,
                                            [FromRoute] DocumentStatus statusPayment,
                                            bool staffFlag = false)
        {
            // Each outcome flag is tri-state: null means the step was not requested, true that it
            // ran, false that it threw. For example, a body requesting only Fiscal yields Fiscaled
            // true or false while ItemsCreated, ChangedStatus, CLOrder and PrintedTotal stay null.
            bool? itemsCreated = null;
            bool? statusChanged = null;
            bool? printed = null;
            bool? fiscal = null;
            bool? totalPrinted = null;
            bool? CloseOrder = null;
            // Starts as an empty object so CloseItem in the response is never null, even when no
            // close was requested or the close failed.
            object CloseItem = new { };

            // items stays null unless CreateItems is set, and that null is then passed as
            // SalesOrderItems in the close step.
            List<SalesOrderItemFetchModel> items = null;
            SalesOrderModel salesOrder = null;
            if (fastConfigModel.CreateItems)
            {
                //Salvando os itens
                items = _salesOrderItemService.CreateBulk(salesOrderId, employeeId, fastConfigModel.Items, status, deviceId, currentEmployeeId, clid, staffFlag);
                itemsCreated = true;
            }

            if (fastConfigModel.ChangeStatus)
            {
                try
                {
                    //Alterando o Status
                    salesOrder = SalesOrderMapper.Map(_service.Update(salesOrderId, SalesOrderMapper.Map(fastConfigModel.Order)), _mapper);
                    statusChanged = true;
                }
                catch
                {
                    // On failure salesOrder stays null.
                    statusChanged = false;
                }
            }
            else
            {
                // Without a status change, the order sent in the body supplies TableId and
                // EmployeeId for the close step as-is.
                salesOrder = fastConfigModel.Order;
            }

            if (fastConfigModel.Print) {
                try {
                    // Prints without the total and with delivery type 0; any exception is
                    // swallowed so the later steps still run.
                    printed = _service.Print(salesOrderId, printTotal: false, deliverytype: 0, staffFlag);
                } catch { }
            }
            
            if (fastConfigModel.CloseOrder) { 
                try{
                    // The close request is built mostly from route values: status from
                    // statusPayment, the damage flag, the spot from the body and the table from
                    // salesOrder. If the status change above failed, salesOrder is null here,
                    // reading TableId throws, and CLOrder is reported as false.
                    SalesOrderFetchModel saleorder = new() { 
                        Id = salesOrderId, 
                        IssuedFiscal = false, 
                        Status = statusPayment, DamagedFlag = 
                        damageFlag, 
                        SpotId = fastConfigModel.SpotId, 
                        TableId = salesOrder.TableId, 
                        SalesOrderItems = items };

                    // The payment is tied to the same document id, takes its method from the route
                    // and its description and bank from the body.
                    Payment payment = new Payment
                    {
                        DocumentId = salesOrderId,
                        EmployeeId = salesOrder.EmployeeId,
                        PaymentMethod = paymentMethod,
                        Description = fastConfigModel.PaymentDescription,
                        RegularInvoice = false,
                        TableId = salesOrder.TableId,
                        BankId = fastConfigModel.BankId
                    };
                    // No invoice client is passed, and the last argument is false, as in the plain
                    // Close action; the service's result becomes CloseItem.
                    var closed = _service.Close(saleorder, payment, null, filter, false);
                    CloseItem = closed;                
                    CloseOrder = true;
                }catch{
                    CloseOrder = false;
                }
            }

            // Fiscal and PrintTotal exclude each other: when Fiscal is set, PrintTotal is skipped
            // even if it was requested.
            if (fastConfigModel.Fiscal)
            {
                try
                {
                    //Fiscalizando o order
                    _service.Fiscal(salesOrderId);
                    fiscal = true;
                }
                catch
                {
                    fiscal = false;
                }
            }
            else if (fastConfigModel.PrintTotal)
            {
                try
                {
                    //PrintTotal
                    totalPrinted = _service.PrintTotal(new() { salesOrderId });
                }
                catch
                {
                    totalPrinted = false;
                }
            }
            

            //Retorno os status num objeto anônimo
            return new
            {
                ItemsCreated = itemsCreated,
                Items = items,
                ChangedStatus = statusChanged,
                CLOrder = CloseOrder,
                Fiscaled = fiscal,
                PrintedTotal = totalPrinted,
                CloseItem = CloseItem
            };
        }

        [HttpPut("{id}/printInvoice")]
        [Authorize(Policy = "salesorders.write")]
        public Guid PrintInvoice([FromRoute] Guid id, [FromBody] InvoiceClientModel model)
        {
            // The body supplies the invoice client, mapped to InvoiceClient by AutoMapper,
            // together with the additional order ids and the multiple-orders flag.
            return _service.PrintInvoice(id, _mapper.Map<InvoiceClient>(model), model.MultipleOrdersIds, model.MultipleOrders);
        }

        [HttpPut("{id}/close/{filter}")]
        [Authorize(Policy = "salesorders.write")]
        public CloseOrderModel Close([FromRoute] Guid id,[FromBody] SalesOrderCloseModel model, [FromRoute] int filter)
        {
            // The order to close comes from the body's SalesOrder, not from the route id. The
            // payment is mapped by PaymentMapper and its nested InvoiceClient by AutoMapper, so
            // model.Payment must be present.
            return _service.Close(model.SalesOrder, PaymentMapper.Map(model.Payment), _mapper.Map<InvoiceClient>(model.Payment.InvoiceClient), filter, false);
        }

        [HttpDelete("{id}")]
        [Authorize(Policy = "salesorders.delete")]
        public void Delete([FromRoute] Guid id)
        {
            _service.Delete(id);
        }

        [HttpGet("{id}/fiscal")]
        [Authorize(Policy = "salesorders.read")]
        public void Fiscal([FromRoute]Guid id)
        {
            _service.Fiscal(id);
        }

        [HttpGet("{id}/fiscal/copy")]
        [Authorize(Policy = "salesorders.read")]
        public void FiscalCopy([FromRoute] Guid id)
        {
            _service.FiscalCopy(id);
        }

        [HttpGet("table/{tableId}/{filter}/{employeeId}/{isAdmin}/deleteorders")]
        [Authorize(Policy = "salesorders.read")]
        public bool DeleteOrderWithZeroItems([FromRoute] Guid tableId, Guid employeeId, int filter, bool isAdmin)
        {
            // employeeId, filter and isAdmin bind from the route by name, like tableId.
            return _service.DeleteOrderWithZeroItems(tableId, employeeId, filter, isAdmin);
        }

        [HttpGet("{id}/print/{printTotal}/{deliveryType}/{isStaff}")]
        [Authorize(Policy = "salesorders.read")]
        public bool Print([FromRoute]Guid id, [FromRoute]bool printTotal, DeliveryType deliveryType = DeliveryType.None, bool isStaff = false)
        {
            // deliveryType and isStaff are route segments too, so they bind from the URL by name.
            return _service.Print(id, printTotal, deliveryType, isStaff);
        }

        [HttpGet("finishOrders/{tableId}")]
        [Authorize(Policy = "salesorders.read")]
        public bool FinishOrdersAndFreeTable([FromRoute] Guid tableId)
        {
            return _service.FinishOrdersAndFreeTable(tableId);
        }

        [HttpPost("{id}/print/total")]
        [Authorize(Policy = "salesorders.read")]
        public bool PrintTotal([FromBody] List<Guid> salesOrderIds)
        {
            return _service.PrintTotal(salesOrderIds);
        }

        [HttpGet("damages/{employeeId}")]
        public List<SalesOrderFetchModel> GetDamagedOrders([FromRoute] Guid employeeId)
        {
            // Like several actions below, this one has no policy of its own and needs only the
            // authentication required by the class-level attribute.
            return _service.GetDamagedOrders(employeeId);
        }


        [HttpGet("staffLimit/{employeeId}")]
        public StaffOrderLimitModel GetStaffOrders([FromRoute] Guid employeeId)
        {
            return _service.GetStaffOrders(employeeId);
        }

        [HttpGet("closeSalesDay/{SalesDay}/{From}/{To}")]
        [Authorize(Policy = "salesorders.write")]
        public object UpdateSalesDay(DateTime SalesDay, DateTime? From, DateTime? To)
        {
            // SalesDay, From and To bind from route segments by name; From and To are nullable.
            return _service.UpdateSalesDay(SalesDay, From, To);
        }

        [HttpGet("salesdays")]
        public object GetOrdersWithoutSalesDay()
        {
            return _service.GetOrdersWithoutSalesDay();
        }

        [HttpGet("salesdays/{limit}/{offset}/{fiscal}")]
        public List<SalesDayReportModel> GetOrdersSalesDay([FromRoute] int limit, [FromRoute] int offset, [FromRoute] bool fiscal = false)
        {
            // fiscal defaults to false in the signature, but the route template requires that
            // segment.
            return _service.GetOrdersSalesDay(limit, offset, fiscal);
        }

        [HttpPut("damages/refuse/{documentId}")]
        public object RefuseDamage([FromRoute] Guid documentId)
        {
            return _service.RefuseDamage(documentId);
        }

        [HttpPut("bank/{documentId}/{bankId}")]
        public bool UpdateToBankFiscalOrder(Guid documentId, Guid bankId)
        {
            return _service.UpdateToBankFiscalOrder(documentId, bankId);
        }

        [HttpPost("salesbyingredients/report/{from}/{to}/{issuedFiscal}")]
        public object SalesByIngredientsReport([FromBody] List<string> ingredients,DateTime from, DateTime to, bool issuedFiscal)
        {
            // The service takes issuedFiscal before the date range, unlike the order of the route
            // segments.
            return _service.SalesByIngredientsReport(ingredients, issuedFiscal, from, to);
        }

        [HttpGet("regularInvoiceNumber")]
        public int RegularInvoiceNumber([FromQuery(Name = "id")] Guid? Id)
        {
            // A request without an id query value passes Guid.Empty to the service.
            return _service.RegularInvoiceGenerateOrGetNumber(Id.HasValue ? Id.Value : Guid.Empty);
        }

        [HttpGet("sales/employee/info/{ClockInId}")]
        public EmplooyeExpensesModel GetEmployeeInfoClockin(Guid ClockInId)
        {
            return _service.GetEmployeeInfoClockin(ClockInId);
        }

        [HttpPost("verify/transactions")]
        public IEnumerable<dynamic> VerifyPaymentTransactions([FromBody] List<VerifyTransactionPaymentModel> transactionList) {
            return _service.VerifyPaymentTransactions(transactionList);
        }

        [HttpDelete("delete/transaction/{Id}")]
        public dynamic deleteTransaction(string Id) {
            return _service.deleteTransaction(Id);
        }

        [HttpPost("mirror/screen")]
        public async Task mirrorScreen([FromBody] dynamic body) {
            // The dynamic body is turned into its string form and broadcast to every connected
            // client of the mirror hub under the method name OrderScreenMirrorHub; nothing is
            // stored or returned.
            string bodyStr = body.ToString();
            await _contextScreenMirror.Clients.All.SendAsync("OrderScreenMirrorHub", bodyStr);
        }

        [HttpGet("relation/orders/{date}/{searchValue}/")]
        [Authorize(Policy = "salesorders.read")]
        public List<SalesOrdersRelationModel> SalesOrdersRelationList([FromRoute] DateTime date, [FromRoute] string searchValue)
        {
            return _service.SalesOrdersRelationList(date, searchValue);
        }

        [HttpGet("relation/orders/items/{salesOrdersRelationId}")]
        [Authorize(Policy = "salesorders.read")]
        public List<SalesOrdersRelationItemsModel> SalesOrdersRelationItemsList([FromRoute] Guid salesOrdersRelationId)
        {
            return _service.SalesOrdersRelationItemsList(salesOrdersRelationId);
        }

        [HttpPut("duePayments/update/{salesOrderId}")]
        [Authorize(Policy = "salesorders.write")]
        public bool UpdateSalesOrderDuePayment([FromRoute] Guid salesOrderId, [FromBody] dynamic body)
        {
            // body.payment is read dynamically and cast to double, so a body without a numeric
            // payment property fails at runtime before the service is called.
            return _service.UpdateSalesOrderDuePayment(salesOrderId, (double)body.payment);
        }

        [HttpDelete("delete/order/{documentId}/{employeeId}/{tableId}/{printCoupon}")]
        [Authorize(Policy = "salesorders.delete")]
        public bool? DeleteOrder([FromRoute] Guid documentId, [FromRoute] Guid employeeId, [FromRoute] Guid? tableId, [FromRoute] bool printCoupon)
        {
            // tableId is nullable in the signature but is still a required route segment.
            return _service.DeleteOrder(documentId, employeeId, tableId, printCoupon);
        }

        [HttpGet("transactions")]
        public dynamic TransactionsTotal([FromQuery] DateTime? from, [FromQuery] DateTime? to,[FromQuery] GroupBy group, [FromQuery] DateTime? lastFrom, [FromQuery] DateTime? lastTo, [FromQuery] Comparison comparison = Comparison.None)
        {
            // All filters come from the query string, and comparison falls back to Comparison.None
            // when it is omitted. The service receives both date ranges before group and
            // comparison.
            return _service.TransactionsTotal(from, to, lastFrom, lastTo, group, comparison);
        }

        [HttpPost("transactions/items")]
        public dynamic TransactionItems([FromBody] CompareModel products,[FromQuery] DateTime? from, [FromQuery] DateTime? to, [FromQuery] DateTime? lastFrom, [FromQuery] DateTime? lastTo, [FromQuery] GroupBy group, [FromQuery] Comparison comparison = Comparison.None)
        {
            // Products and categories share TransactionItems; this action passes true as the final
            // argument and TransactionCategories passes false, which is the only difference
            // between the two calls.
            return _service.TransactionItems(products, from, to, lastFrom, lastTo, group, comparison, true);
        }

        [HttpPost("transactions/categories")]
        public dynamic TransactionCategories([FromBody] CompareModel categories, [FromQuery] DateTime? from, [FromQuery] DateTime? to, [FromQuery] DateTime? lastFrom, [FromQuery] DateTime? lastTo, [FromQuery] GroupBy group, [FromQuery] Comparison comparison = Comparison.None)
        {
            return _service.TransactionItems(categories, from, to, lastFrom, lastTo, group, comparison, false);
        }
    }
}
