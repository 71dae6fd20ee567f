/*
 * Reads sales orders from PostgreSQL through raw SQL that Entity Framework Core maps into fetch
 * models, and opens a new order when a table has none. GetLiveTicker builds one filtered list of
 * order headers, choosing a time window, search columns and paging from its flags.
 * GetOrdersGroupedOrCreateOne checks table ownership, loads one flat row per order item from
 * GetOrdersRaw, and groups those rows into orders with item lists, fetching happy-hour rows per
 * item through GetHappyHours. When that grouping is empty it creates an order and reads it back.
 * Both query methods treat 05:30 as the start of the business day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Data.Repositories
{
    public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
    {
        /// <summary>
        /// Supplies the localizer and language code for the exception message thrown when a table
        /// belongs to another employee.
        /// </summary>
        private readonly PosConfig _posConfig;
        /// <summary>
        /// Used only in GetLiveTicker, where the first configuration row decides which columns a
        /// search text is matched against.
        /// </summary>
        private readonly IPosConfigurationRepository _posConfigurationRepository;

        /// <summary>
        /// The context is passed to GenericRepository, which exposes it here as Context for the raw
        /// SQL queries.
        /// </summary>
        public SalesOrderRepository(PosDbContext context, PosConfig posConfig, IPosConfigurationRepository posConfigurationRepository) : base(context)
        {
            _posConfig = posConfig;
            _posConfigurationRepository = posConfigurationRepository;
        }

        /// <summary>
        /// Returns order headers for one day or business window, optionally narrowed to a table, an
        /// employee, staff or delivery orders, and a search text. Every filter is appended to a
        /// single SQL string that ends sorted by LastUpdated, newest first.
        /// </summary>
        public List<SalesOrderFetchModelLiveTicker> GetLiveTicker(Guid? tableId, DateTime? date, DateTime? PaginationValue, string SearchValue, bool searchClient, bool salesDayFilter, bool staffFilter, Guid? employeeId, bool deliveryFilter, bool mobileRequest)
        {
            // With no date, or DateTime.MinValue, the day defaults to today; any time part of a
            // given date is dropped.
            DateTime date1 = DateTime.Today.Date;
            if (date != null && date != DateTime.MinValue)
                date1 = date.Value.Date;

            // The default window is the whole calendar day, written as text from 00:00:00 to
            // 23:59:59 inclusive.
            string timeQuery = " d.\"Date\">='" + date1.ToString("yyyy-MM-dd") + " 00:00:00' AND d.\"Date\"<='" + date1.ToString("yyyy-MM-dd") + " 23:59:59' ";
            // A mobile request ignores the date argument and uses the 05:30 business window
            // instead.
            if (mobileRequest)
            {
                DateTime cutLineHour = DateTime.Today.AddHours(5.50);
                DateTime lastDay = DateTime.Today.AddDays(-1).Date.AddHours(5.50);

                // Example: at 09:00 the window is Date >= today 05:30 with no upper bound; at
                // 03:00 it is yesterday 05:30 through today 05:30.
                if (DateTime.Now >= cutLineHour)
                {
                    timeQuery = " d.\"Date\">= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                }
                else
                {
                    timeQuery = " d.\"Date\"<= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + lastDay.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
                }
            }

            // This assignment comes after the mobile branch, so a sales-day filter replaces both
            // the calendar-day and the mobile window and filters on SalesDay for the chosen date.
            if (salesDayFilter)
            {
                timeQuery = " d.\"SalesDay\">= '" + date1.ToString("yyyy-MM-dd") + " 00:00:00' AND d.\"SalesDay\"<='" + date1.ToString("yyyy-MM-dd") + " 23:59:59' ";
            }

            // Only the search text travels as a SQL parameter; the ids and dates below are written
            // into the query text.
            string searchClientQuery = "";
            var parameters = new List<object>();
            // Search is skipped when SearchValue is the literal text "null" or the request is
            // mobile. A C# null SearchValue passes this check and becomes the pattern "%%".
            if (SearchValue != "null" && !mobileRequest)
            {
                // Clearing the pagination value while searching removes both the LastUpdated
                // cut-off and the LIMIT clause, so a search returns every match in the window.
                PaginationValue = null;
                // The first configuration row decides the searched columns: service setups search
                // the client name and card number, others search delivery clients or employees,
                // codes and tables.
                var config = _posConfigurationRepository.Search().FirstOrDefault();
                if (!config.IsService)
                {
                    // With searchClient set, the text is matched against the delivery client's
                    // name, address or telephone.
                    if (searchClient)
                    {
                        searchClientQuery = " AND ((LOWER(DC.\"Name\") LIKE LOWER(@searchValue) or LOWER(DC.\"Address\") LIKE LOWER(@searchValue) or LOWER(DC.\"Telephone\") LIKE LOWER(@searchValue))) ";
                    }
                    else
                    {
                        // Without searchClient, the text is matched against the waiter's name, the
                        // delivery employee's name, the order code, or the table number cast to
                        // text. The table number comparison is the only one not lower-cased.
                        searchClientQuery = " AND ((LOWER(E.\"Name\") LIKE LOWER(@searchValue) or LOWER(ED.\"Name\") LIKE LOWER(@searchValue) or LOWER(d.\"Code\") LIKE LOWER(@searchValue) or CAST(t.\"Number\" as TEXT) LIKE (@searchValue))) ";
                    }
                }
                else
                {
                    searchClientQuery = " AND ((LOWER(C.\"Name\") LIKE LOWER(@searchValue) or LOWER(C.\"CardNumber\") LIKE LOWER(@searchValue))) ";

                }
                // The search text is wrapped in % on both sides, so the LIKE matches it anywhere
                // in the column, case-insensitively where LOWER is applied.
                parameters.Add(new NpgsqlParameter("searchValue", "%" + SearchValue + "%"));


            }
            // By default staff orders are excluded, and a null StaffFlag counts as a non-staff
            // order.
            string filterOrderByEmployee = " AND (d.\"StaffFlag\"=false or d.\"StaffFlag\" is null ) ";


            // The staff filter flips this to return only orders whose StaffFlag is true.
            if (staffFilter)
                filterOrderByEmployee = " AND d.\"StaffFlag\"=true ";
            // The delivery filter keeps only orders whose DeliveryType is 1.
            string deliveryFilterQ = " ";
            if (deliveryFilter)
                deliveryFilterQ = " AND d.\"DeliveryType\"=1";

            // Damaged orders and orders without a matching employee are dropped, the latter by the
            // inner join. The left join to child documents adds their PaymentMethod and yields one
            // row per linked document. LIMIT 100 is added only when a pagination value is given
            // and the request is not mobile, and the next page starts below that LastUpdated.
            var query = "select d.\"Id\", d.\"SalesOrder_EmployeeId\" AS EmployeeId,E.\"Name\" as \"EmployeeName\", t.\"Number\" as \"TableNumber\", t.\"Letter\" as \"TableLetter\", t.\"Name\" as \"TableName\", t.\"Id\" as \"TableId\", d.\"IssuedFiscalCopy\", d.\"Code\", d.\"Number\", d.\"Date\",d.\"IssuedFiscal\",d.\"Status\",d.\"SubTotal\",d.\"VatAmount\"," +
                $" COALESCE(d.\"LastUpdated\", d.\"Date\") as \"LastUpdated\", d.\"DeliveryClientId\", d.\"DeliveryCompleted\", d.\"DeliveryType\", d.\"DeliveryEmployeeId\", ED.\"Name\" as \"DeliveryEmployeeName\",DC.\"Name\" as \"DeliveryClientName\", DC.\"Address\", d.\"IntegrationResponseId\", t.\"IdentifierCode\", t.\"SpotId\",DC.\"Telephone\", d.\"ClientId\", d.\"DamagedFlag\", d.\"ReturnFlag\", d.\"StaffFlag\", d.\"ApprovedBy\", d.\"InvoiceClientId\", p.\"PaymentMethod\",C.\"Name\" as \"ClientName\", C.\"CardNumber\" as \"ClientCardNumber\" from \"Documents\" d " +
                $"left join \"Tables\" t on d.\"SalesOrder_TableId\" =t.\"Id\" inner join \"Employees\" E on d.\"SalesOrder_EmployeeId\" = E.\"Id\" left join \"Employees\" ED on d.\"DeliveryEmployeeId\" = ED.\"Id\" left join \"DeliveryClients\" DC on d.\"DeliveryClientId\" = DC.\"Id\" left join \"Clients\" C on d.\"ClientId\" = C.\"Id\" left join \"Documents\" as p on p.\"DocumentId\"=d.\"Id\" where d.\"Discriminator\"='SalesOrder' and (d.\"DamagedFlag\"=false or d.\"DamagedFlag\" is null) " + deliveryFilterQ + filterOrderByEmployee + $" and " +
                timeQuery + (tableId.IsNullOrEmpty() ? "" : " AND t.\"Id\"= '" + tableId.ToString() + "'") + searchClientQuery + (employeeId.HasValue ? " AND  d.\"SalesOrder_EmployeeId\" = '" + employeeId.Value.ToString() + "' " : "  ") + (mobileRequest ? " AND d.\"Status\" not in (0,6) " : "") + (PaginationValue.HasValue ? "  AND d.\"LastUpdated\"<'" + PaginationValue.Value.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' " : "") + "ORDER BY d.\"LastUpdated\" DESC " + (PaginationValue.HasValue == false || mobileRequest ? "" : "LIMIT 100");

            // Only searchValue is bound from the parameter array. AsNoTracking keeps the results
            // out of the change tracker, since they are read-only projections.
            var result = Context.SalesOrderFetchModelLiveTicker.FromSqlRaw(query, parameters.ToArray()).AsNoTracking().ToList();
            return result;
        }

        /// <summary>
        /// Returns one flat row per order item for orders in the current 05:30 business window,
        /// filtered by table, by owner and device for non-admins, and by a status filter code.
        /// GetOrdersGroupedOrCreateOne folds these rows into orders.
        /// </summary>
        public List<SalesOrderFetchFlatModel> GetOrdersRaw(Guid? tableId, Guid? employeeId, int filter, bool isAdmin, string deviceId)
        {

            // cutLineHour is today at 05:30 and lastDay is yesterday at 05:30, the same 05:30
            // business day as in GetLiveTicker.
            DateTime cutLineHour = DateTime.Today.AddHours(5.50);
            DateTime lastDay = DateTime.Today.AddDays(-1).Date.AddHours(5.50);

            var timeQuery = "";
            // Example: at 04:00 the window is yesterday 05:30 through today 05:30; from 05:30
            // onward only orders dated at or after today 05:30 match.
            if (DateTime.Now >= cutLineHour)
            {
                timeQuery = " d.\"Date\">= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }
            else
            {
                timeQuery = " d.\"Date\"<= '" + cutLineHour.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' AND d.\"Date\">=  '" + lastDay.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
            }
            var parameters = new List<object>();
            // Non-admins are limited to their own orders on their device. A null or empty deviceId
            // is sent as an empty string, which matches only orders stored with an empty DeviceId.
            if (!isAdmin)
                parameters.Add(new NpgsqlParameter("deviceId", string.IsNullOrEmpty(deviceId) ? "" : deviceId));
           // The items join is a left join, so an order with no items still yields one row with
           // null item columns. A null tableId selects orders with no table. Filter 0 excludes
           // Closed, OK_CREDIT and status 1; filter 1 keeps only Closed; filter 2 excludes Closed
           // and status 3; any other value adds no status condition. The "null as PaymentMethod"
           // column keeps the result shape matching the flat model.
           var query = $"select d.\"Id\", d.\"LastUpdated\" , d.\"SalesOrder_EmployeeId\" as \"EmployeeId\", d.\"DeliveryClientId\", d.\"IntegrationResponseId\", E.\"Name\" as \"EmployeeName\",t.\"Number\" as \"TableNumber\", t.\"IdentifierCode\", t.\"SpotId\", t.\"Id\" as \"TableId\",P.\"Name\" as \"ProductName\", p.\"Id\" as \"ProductId\",V.\"Level\" as \"Vat\",P.\"IsCombo\", P.\"IntegrationData\", P.\"IsDynamicCombo\", P.\"IsMultiCombo\", P.\"Price\", P.\"StaffPrice\", P.\"VatId\", P.\"DynamicQuantity\", P.\"DynamicQuantityFlag\", item.\"Id\" as \"SalesOrderItemId\",item.\"PricePerUnit\", item.\"Quantity\",item.\"IsPrinted\",item.\"IndexNumber\",item.\"LastQuantity\", d.\"Code\", d.\"Number\", d.\"Date\",d.\"IssuedFiscal\",d.\"Status\",d.\"SubTotal\",d.\"VatAmount\", item.\"LastUpdatedQuantity\", item.\"Description\", COALESCE(d.\"DeliveryCompleted\", false) as \"DeliveryCompleted\", d.\"DeliveryType\", d.\"ClientId\", d.\"OrdersRelationId\", d.\"ClId\", item.\"IsComboItem\", item.\"ComboParentId\", item.\"LastUpdated\" as \"ItemLastUpdated\", item.\"Damaged\", P.\"Barcode\", P.\"CourseSpliter\", P.\"InnerCode\", P.\"ServiceFee\" as \"ProductServiceFee\", item.\"VoucherValue\", P.\"HasVouchers\", item.\"ReturnFlag\" as \"ItemReturnFlag\", d.\"ReturnFlag\", d.\"DamagedFlag\", d.\"StaffFlag\", d.\"ApprovedBy\", d.\"InvoiceClientId\", PV.\"VoucherId\", PV.\"Default\" as \"DefaultVoucher\", B.\"Name\" as \"BankName\", Item.\"HappyHourFlag\", P.\"PriceRule\", P.\"PriceType\", P.\"ProductType\", Item.\"ScreenLastQuantity\", Item.\"ServiceFee\", pu.\"Name\" as \"ProductUnit\", d.\"ReservationId\", null as \"PaymentMethod\", d.\"IssuedTotalOrdersInvoice\", P.\"Tag\" from \"Documents\" d " +
                $"left join \"DocumentItems\" Item on d.\"Id\" = Item.\"DocumentId\" " +
                $"left join \"Tables\" t on d.\"SalesOrder_TableId\" =t.\"Id\" " +
                $"left join \"Products\" P on Item.\"ProductId\" = P.\"Id\" " +
                $"left join \"ProductsVouchers\" PV on PV.\"ProductId\" = P.\"Id\" and PV.\"Default\"=true " +
                $"left join \"ProductUnits\" as pu on pu.\"Id\"=P.\"UnitId\" " +
                $"left join \"Vats\" V on P.\"VatId\" = V.\"Id\" " +
                $"left join \"Employees\" E on d.\"SalesOrder_EmployeeId\" = E.\"Id\" " +
                $"left join \"Banks\" B on d.\"BankId\" = B.\"Id\" " +
                $"where d.\"Discriminator\"='SalesOrder' " +
                (tableId.IsNullOrEmpty() ? " AND d.\"SalesOrder_TableId\" is null " : " AND t.\"Id\"= '" + tableId.ToString() + "'") +
                (isAdmin ? "" : $" AND d.\"SalesOrder_EmployeeId\"= '" + employeeId.ToString() + "' AND d.\"DeviceId\"= @deviceId") + $" AND " + timeQuery +
                (filter == 0 ? $" AND (d.\"Status\" != " + (int)Entities.DocumentStatus.Closed + " AND d.\"Status\" != " + 1 + " AND d.\"Status\" != " + ((int)Entities.DocumentStatus.OK_CREDIT) + ")" : "") +
                (filter == 1 ? $" AND (d.\"Status\" = " + (int)Entities.DocumentStatus.Closed + ")" : "") +
                (filter == 2 ? $" AND (d.\"Status\" != " + (int)Entities.DocumentStatus.Closed + " AND d.\"Status\" != " + 3 + ")" : "") + $"ORDER BY  d.\"Number\", Item.\"IndexNumber\"";

            // Rows come back sorted by order Number, then item IndexNumber, so each order's rows
            // are contiguous. The grouping later keeps orders and items in that order.
            var result = Context.SalesOrderFetchFlatModel.FromSqlRaw(query, parameters.ToArray()).AsNoTracking().ToList();
            return result;
        }

        /// <summary>
        /// Returns every happy-hour row stored for one product. It is called once for each item row
        /// while GetOrdersGroupedOrCreateOne builds its item lists.
        /// </summary>
        public List<ProductHappyHour> GetHappyHours(Guid ProductId)
        {
            // The product id is written into the query text, so no parameters are passed.
            var query = $"select * from \"ProductHappyHour\" where \"ProductId\"='" + ProductId.ToString() + "'";

            var result = Context.ProductHappyHour.FromSqlRaw(query, new object[] { }).AsNoTracking().ToList();
            return result;
        }


        /// <summary>
        /// Returns the caller's orders at a table, with their items, or creates a single empty
        /// order when none match and an employee is given. Non-admins are refused a table owned by
        /// another employee.
        /// </summary>
        public List<SalesOrderFetchModel> GetOrdersGroupedOrCreateOne(Guid? tableId, Guid? employeeId, int filter, bool IsAdmin, string deviceId, Guid? ClId)
        {
            // CheckStatusClockIn runs first, before the ownership check and the order query.
            CheckStatusClockIn(ClId);
            // The table owner is looked up only when a table id is given; a null table id has no owner.
            Guid? IsTableOwner = tableId.HasValue ? GetEmployeeIdTable(tableId.Value, employeeId) : null;
            // A non-admin with a real employee id may only open a table whose owner is that
            // employee. A null owner also compares unequal to a non-null employee id, so it fails
            // this check as well.
            if (!IsAdmin && !tableId.IsNullOrEmpty() && employeeId != Guid.Empty && IsTableOwner != employeeId)
            {
                throw new DralazaGeneralException(_posConfig.Localizator.Get("Tavolina eshte zene", _posConfig.LanguageCode));
            }
            // The ownership check runs before the orders are read, so a refused caller triggers no
            // order query.
            var flatSalesOrders = GetOrdersRaw(tableId, employeeId, filter, IsAdmin, deviceId);

            // Rows are grouped by every order-level column; since each item row repeats the same
            // header values, an order becomes one group. Rows from an order with no items carry no
            // SalesOrderItemId and become an empty item list. For service products the price comes
            // from CalculateServicePrice, using the order date, price type, price and rule; other
            // products keep the stored PricePerUnit. A missing Price becomes 0, while the other
            // .Value reads need the column set on every item row, or they throw
            // InvalidOperationException.
            var listOrders = flatSalesOrders.GroupBy(so =>
                                                      new
                                                      {
                                                          so.Id,
                                                          so.EmployeeId,
                                                          so.Code,
                                                          so.Number,
                                                          so.Date,
                                                          so.LastUpdated,
                                                          so.IssuedFiscal,
                                                          so.Status,
                                                          so.SubTotal,
                                                          so.VatAmount,
                                                          so.EmployeeName,
                                                          so.TableNumber,
                                                          so.TableId,
                                                          so.IdentifierCode,
                                                          so.SpotId,
                                                          so.DeliveryCompleted,
                                                          so.IntegrationResponseId,
                                                          so.DeliveryType,
                                                          so.ReturnFlag,
                                                          so.DamagedFlag,
                                                          so.StaffFlag,
                                                          so.ApprovedBy,
                                                          so.InvoiceClientId,
                                                          so.ClientId,
                                                          so.BankName,
                                                          so.OrdersRelationId,
                                                          so.ClId,
                                                          so.ReservationId,
                                                          so.IssuedTotalOrdersInvoice,
                                                      }).Select(gso => new SalesOrderFetchModel
                                                      {
                                                          Code = gso.Key.Code,
                                                          Number = gso.Key.Number,
                                                          Date = gso.Key.Date,
                                                          Id = gso.Key.Id,
                                                          EmployeeId = gso.Key.EmployeeId,
                                                          EmployeeName = gso.Key.EmployeeName,
                                                          IssuedFiscal = gso.Key.IssuedFiscal,
                                                          Status = gso.Key.Status,
                                                          SubTotal = gso.Key.SubTotal,
                                                          TableId = gso.Key.TableId,
                                                          TableNumber = gso.Key.TableNumber,
                                                          IdentifierCode = gso.Key.IdentifierCode,
                                                          SpotId = gso.Key.SpotId,
                                                          IntegrationResponseId = gso.Key.IntegrationResponseId,
                                                          LastUpdated = gso.Key.LastUpdated,
                                                          VatAmount = gso.Key.VatAmount,
                                                          DeliveryCompleted = gso.Key.DeliveryCompleted,
                                                          DeliveryType = gso.Key.DeliveryType,
                                                          ReturnFlag = gso.Key.ReturnFlag,
                                                          DamagedFlag = gso.Key.DamagedFlag,
                                                          StaffFlag = gso.Key.StaffFlag,
                                                          ApprovedBy = gso.Key.ApprovedBy,
                                                          InvoiceClientId = gso.Key.InvoiceClientId,
                                                          ClientId = gso.Key.ClientId,
                                                          BankName = gso.Key.BankName,
                                                          OrdersRelationId = gso.Key.OrdersRelationId,
                                                          ClId = gso.Key.ClId,
                                                          ReservationId = gso.Key.ReservationId,
                                                          IssuedTotalOrdersInvoice = gso.Key.IssuedTotalOrdersInvoice,
                                                          SalesOrderItems = gso
                                                          .Where(soi => soi.SalesOrderItemId.HasValue).Select(t => new SalesOrderItemFetchModel()
                                                          {
                                                              SalesOrderId = gso.Key.Id,
                                                              IndexNumber = t.IndexNumber.Value,
                                                              IsCombo = t.IsCombo.Value,
                                                              IsDynamicCombo = t.IsDynamicCombo.Value,
                                                              IsMultiCombo = t.IsMultiCombo.Value,
                                                              IsPrinted = t.IsPrinted.Value,
                                                              LastQuantity = t.LastQuantity.Value,
                                                              PricePerUnit = t.ProductType.Equals(ProductType.Service) ? CalculateServicePrice(t.Date, t.PriceType.Value, t.Price, t.PriceRule) : t.PricePerUnit.Value,
                                                              ProductId = t.ProductId.Value,
                                                              ProductName = t.ProductName,
                                                              Quantity = t.Quantity.Value,
                                                              SalesOrderItemId = t.SalesOrderItemId.Value,
                                                              Vat = t.Vat.Value,
                                                              LastUpdatedQuantity = t.LastUpdatedQuantity.Value,
                                                              Price = t.Price.HasValue ? t.Price.Value : 0,
                                                              Description = t.Description,
                                                              VatId = t.VatId.Value,
                                                              IsComboItem = t.IsComboItem.Value,
                                                              ComboParentId = t.ComboParentId,
                                                              ItemLastUpdated = t.ItemLastUpdated.HasValue ? t.ItemLastUpdated.Value : null,
                                                              Barcode = t.Barcode,
                                                              InnerCode = t.InnerCode,
                                                              VoucherValue = t.VoucherValue,
                                                              HasVouchers = t.HasVouchers,
                                                              ItemReturnFlag = t.ItemReturnFlag,
                                                              DynamicQuantity = t.DynamicQuantity,
                                                              DynamicQuantityFlag = t.DynamicQuantityFlag.Value,
                                                              Damaged = t.Damaged,
                                                              StaffPrice = t.StaffPrice,
                                                              VoucherId = t.VoucherId,
                                                              DefaultVoucher = t.DefaultVoucher,
                                                              HappyHourFlag = t.HappyHourFlag,
                                                              PriceType = t.PriceType,
                                                              ProductType = t.ProductType,
                                                              ScreenLastQuantity = t.ScreenLastQuantity,
                                                              ProductHappyHour = GetHappyHours(t.ProductId.Value),
                                                              CourseSpliter = t.CourseSpliter,
                                                              ProductServiceFee = t.ProductServiceFee,
                                                              ServiceFee = t.ServiceFee,
                                                              ProductUnit = t.ProductUnit,
                                                              IntegrationData = t.IntegrationData,
                                                              Tag = t.Tag
                                                          }).ToList()
                                                      }).ToList();

            // A null employeeId also differs from Guid.Empty, so only an explicit empty Guid
            // prevents creating an order.
            if (!listOrders.Any() && employeeId != Guid.Empty)
            {
                // The ownership rule is checked again here with the same owner value, so an order
                // is never created at a table owned by someone else for a non-admin.
                if (!IsAdmin && !tableId.IsNullOrEmpty() && IsTableOwner != employeeId)
                {
                    throw new DralazaGeneralException(_posConfig.Localizator.Get("Tavolina eshte zene", _posConfig.LanguageCode));
                }


                //Create a new order if there is not any
                var Order = new SalesOrder();
                // The new order gets a fresh Id and its own fresh OrdersRelationId; the table,
                // employee, device and ClId come straight from the arguments.
                Order.Id = Guid.NewGuid();
                Order.TableId = tableId;
                Order.EmployeeId = employeeId;
                Order.DeviceId = deviceId;
                Order.ClId = ClId;
                Order.OrdersRelationId = Guid.NewGuid();
                CreateOrder(Order);

                var result = new List<SalesOrderFetchModel>();

                // The created order is read back by its Id, so the caller gets it in the same
                // fetch-model shape as existing orders. If GetOrder returns null, an empty list is
                // returned.
                var createdOrder = GetOrder(Order.Id);
                if (createdOrder != null)
                {
                    result.Add(createdOrder);
                }
                return result;
            }
            // When existing orders were found no order is created, even if all of them have no
            // items.
            return listOrders;
        }
    }
}
