/*
 * Loads and creates POS sales orders with their items. GetOrder runs the raw SQL in GetOrderRaw,
 * which returns one flat row per order item. It then regroups those rows by the order-level
 * columns into one order model with a nested item list, pricing service items through
 * CalculateServicePrice. CreateOrder takes a sequence number from Number, stops if
 * CheckStatusClockIn finds the clock record closed, and fills in draft defaults and a sales day.
 * It then attaches any reservation found by CheckHasReservation, saves the order and reloads it
 * through GetOrder. Number and GetOrdersWithoutItemsRaw treat the business day as running from
 * 05:30 to 05:30 the next day.
 */
using System.Text.Json;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Exceptions;

namespace Dralaza.Pos.Data.Repositories;

public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
{
    /// <summary>
    /// Returns null when the id matches no document, because grouping an empty row list yields no
    /// groups.
    /// </summary>
    public SalesOrderFetchModel GetOrder(Guid SalesOrderId)
    {
        // Rows arrive sorted by item IndexNumber, and Enumerable.GroupBy keeps source order inside
        // each group, so the item list keeps that order.
        var item = GetOrderRaw(SalesOrderId);

        // Every flat row repeats the order columns, so normally one group forms. Rows that differ
        // in any key column form separate groups, for example different PaymentMethod values from
        // several joined payment documents, and only the first is returned. An order with no items
        // still yields one row with null item columns, which the SalesOrderItemId filter drops,
        // leaving an empty list. Service products get a time-based price instead of the stored
        // PricePerUnit.
        return item.GroupBy(so => new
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
                so.DeliveryClientId,
                so.ReturnFlag,
                so.DamagedFlag,
                so.StaffFlag,
                so.ApprovedBy,
                so.InvoiceClientId,
                so.BankName,
                so.OrdersRelationId,
                so.ClId,
                so.ReservationId,
                so.PaymentMethod,
                so.IssuedTotalOrdersInvoice,
            }).Select(gso => new SalesOrderFetchModel()
            {
                Code = gso.Key.Code, Number = gso.Key.Number, Date = gso.Key.Date,
                Id = gso.Key.Id, EmployeeId = gso.Key.EmployeeId, EmployeeName = gso.Key.EmployeeName,
                IssuedFiscal = gso.Key.IssuedFiscal, Status = gso.Key.Status, SubTotal = gso.Key.SubTotal,
                TableId = gso.Key.TableId, TableNumber = gso.Key.TableNumber, IdentifierCode = gso.Key.IdentifierCode,
                SpotId = gso.Key.SpotId,
                IntegrationResponseId = gso.Key.IntegrationResponseId, LastUpdated = gso.Key.LastUpdated,
                VatAmount = gso.Key.VatAmount,
                DeliveryCompleted = gso.Key.DeliveryCompleted, DeliveryType = gso.Key.DeliveryType,
                DeliveryClientId = gso.Key.DeliveryClientId, ReturnFlag = gso.Key.ReturnFlag,
                DamagedFlag = gso.Key.DamagedFlag, StaffFlag = gso.Key.StaffFlag, ApprovedBy = gso.Key.ApprovedBy,
                InvoiceClientId = gso.Key.InvoiceClientId, BankName = gso.Key.BankName,
                OrdersRelationId = gso.Key.OrdersRelationId, ClId = gso.Key.ClId,
                ReservationId = gso.Key.ReservationId, PaymentMethod = gso.Key.PaymentMethod,
                IssuedTotalOrdersInvoice = gso.Key.IssuedTotalOrdersInvoice,
                SalesOrderItems = gso.Where(soi => soi.SalesOrderItemId.HasValue).Select(t => new SalesOrderItemFetchModel()
                {
                    SalesOrderId = gso.Key.Id,
                    IndexNumber = t.IndexNumber.Value,
                    IsCombo = t.IsCombo.Value,
                    IsDynamicCombo = t.IsDynamicCombo.Value,
                    IsMultiCombo = t.IsMultiCombo.Value,
                    IsPrinted = t.IsPrinted.Value,
                    LastQuantity = t.LastQuantity.Value,
                    PricePerUnit = t.ProductType != ProductType.Service ? t.PricePerUnit.Value :  CalculateServicePrice(t.Date, t.PriceType.Value, t.Price, t.PriceRule),
                    ProductId = t.ProductId.Value,
                    ProductName = t.ProductName,
                    Quantity = t.Quantity.Value,
                    SalesOrderItemId = t.SalesOrderItemId.Value,
                    Vat = t.Vat.Value,
                    Price = (t.Price.HasValue ? t.Price.Value : 0),
                    Description = t.Description,
                    VatId = t.VatId.Value,
                    IsComboItem = t.IsComboItem.Value,
                    ComboParentId = t.ComboParentId,
                    ItemLastUpdated = (t.ItemLastUpdated == null ? null : t.ItemLastUpdated.Value),
                    Barcode = t.Barcode,
                    InnerCode = t.InnerCode,
                    VoucherValue = t.VoucherValue,
                    HasVouchers = t.HasVouchers,
                    ItemReturnFlag = t.ItemReturnFlag,
                    DynamicQuantity = t.DynamicQuantity, DynamicQuantityFlag = t.DynamicQuantityFlag.Value,
                    Damaged = t.Damaged, StaffPrice = t.StaffPrice, VoucherId = t.VoucherId,
                    DefaultVoucher = t.DefaultVoucher, HappyHourFlag = t.HappyHourFlag,
                    PriceType = t.PriceType,
                    ProductType = t.ProductType,
                    ScreenLastQuantity = t.ScreenLastQuantity,
                    ProductHappyHour = GetHappyHours(t.ProductId.Value),
                    CourseSpliter = t.CourseSpliter,
                    ProductServiceFee = t.ProductServiceFee,
                    ServiceFee = t.ServiceFee,
                    ProductUnit = t.ProductUnit,
                    IntegrationData = t.IntegrationData
                }).ToList()
            }).FirstOrDefault();
    }

    /// <summary>
    /// Turns a product's JSON price rules into a price based on time elapsed since the order date.
    /// For Slices with rules 0–30 minutes at 5 and 30–60 minutes at 8, an order opened 45 minutes
    /// ago costs 8.
    /// </summary>
    public double CalculateServicePrice(DateTime date, PriceType priceType, double? basePrice, string priceRule)
    {
        // A null or empty rule string becomes an empty list, so Slices then finds no rule and
        // returns 0.
        List<PriceRule>? rules = string.IsNullOrEmpty(priceRule)
            ? new List<PriceRule>()
            : JsonSerializer.Deserialize<List<PriceRule>>(priceRule);
        // Both measures use local time against the stored order date; each rule chooses which one
        // applies.
        double minute = (DateTime.Now - date).TotalMinutes;
        double hours = (DateTime.Now - date).TotalHours;

        if (priceType.Equals(PriceType.Slices))
        {
            // Rules are checked in list order and the first matching slice wins.
            foreach (var rule in rules)
            {
                double time = rule.timeType.Equals(TimeType.Minutes) ? minute : hours;
                // Each slice includes its lower bound and excludes its upper bound, so exactly 30
                // minutes falls into the 30–60 slice.
                if (rule.firstTimeValue <= time && time < rule.secondTimeValue)
                {
                    return rule.price;
                }
            }
        }
        else if (priceType.Equals(PriceType.Proportional))
        {
            // Proportional pricing reads only the first rule.
            PriceRule p = rules.FirstOrDefault();
            double time = p.timeType.Equals(TimeType.Minutes) ? minute : hours;
            // Scales the rule price by elapsed time over the rule's upper bound. At 90 minutes
            // with bound 60 and price 10, the result is 90 / 60 * 10 = 15.
            return time / p.secondTimeValue * p.price;
        }
        else if (priceType.Equals(PriceType.Fixed))
        {
            // Fixed pricing uses the product price, or 0 when it has none.
            return basePrice ?? 0;
        }

        // Reached when no slice matches or the price type is none of the three handled.
        return 0;
    }

    /// <summary>
    /// Builds one row per order item. Left joins keep the order row even when it has no items,
    /// table, employee or bank.
    /// </summary>
    public List<SalesOrderFetchFlatModel> GetOrderRaw(Guid SalesOrderId)
    {
        // Every alias must match a property of SalesOrderFetchFlatModel for FromSqlRaw to map it.
        // The pa join picks up documents that point back to this order, to read their
        // PaymentMethod. PV keeps only a product's default voucher, and DeliveryCompleted falls
        // back to false.
        var sqlSalesOrder =
            "select d.\"Id\", d.\"LastUpdated\" , d.\"SalesOrder_EmployeeId\" as \"EmployeeId\", d.\"DeliveryClientId\", d.\"IntegrationResponseId\", E.\"Name\" as \"EmployeeName\","
            + "t.\"Number\" as \"TableNumber\", t.\"Id\" as \"TableId\", t.\"IdentifierCode\", t.\"SpotId\", P.\"Name\" as \"ProductName\", p.\"Id\" as \"ProductId\","
            +
            "V.\"Level\" as \"Vat\",P.\"IsCombo\", P.\"IntegrationData\", P.\"IsDynamicCombo\", P.\"IsMultiCombo\", P.\"Price\", P.\"StaffPrice\", P.\"VatId\",  "
            +
            "P.\"DynamicQuantity\", P.\"DynamicQuantityFlag\", item.\"Id\" as \"SalesOrderItemId\"," +
            "item.\"PricePerUnit\", item.\"Quantity\",item.\"IsPrinted\",item.\"IndexNumber\",item.\"LastQuantity\", " +
            "d.\"Code\", d.\"Number\", d.\"Date\",d.\"IssuedFiscal\",d.\"Status\",d.\"SubTotal\",d.\"VatAmount\", "
            +
            "item.\"LastUpdatedQuantity\", item.\"Description\", COALESCE(d.\"DeliveryCompleted\", false) as \"DeliveryCompleted\", d.\"DeliveryType\", d.\"ClientId\", d.\"OrdersRelationId\", "
            + "d.\"ClId\", item.\"IsComboItem\", item.\"ComboParentId\", item.\"LastUpdated\" as \"ItemLastUpdated\", item.\"Damaged\", P.\"Barcode\", P.\"CourseSpliter\", P.\"InnerCode\", "
            + "P.\"ServiceFee\" as \"ProductServiceFee\", item.\"VoucherValue\", P.\"HasVouchers\", item.\"ReturnFlag\" as \"ItemReturnFlag\", d.\"ReturnFlag\", "
            + "d.\"DamagedFlag\", d.\"StaffFlag\", d.\"ApprovedBy\", d.\"InvoiceClientId\", PV.\"VoucherId\", PV.\"Default\" as \"DefaultVoucher\", B.\"Name\" as \"BankName\", Item.\"HappyHourFlag\", "
            +
            "P.\"PriceRule\", P.\"PriceType\", P.\"ProductType\", Item.\"ScreenLastQuantity\", Item.\"ServiceFee\", pu.\"Name\" as \"ProductUnit\"," +
            " d.\"ReservationId\", pa.\"PaymentMethod\", d.\"IssuedTotalOrdersInvoice\", P.\"Tag\" from \"Documents\" d " +
            "left join \"DocumentItems\" Item on d.\"Id\" = Item.\"DocumentId\" " +
            "left join \"Documents\" as pa on pa.\"DocumentId\"=d.\"Id\" " +
            "left join \"Tables\" t on d.\"SalesOrder_TableId\" =t.\"Id\" " +
            "left join \"Products\" P on Item.\"ProductId\" = P.\"Id\" " +
            "left join \"ProductsVouchers\" PV on PV.\"ProductId\" = P.\"Id\" and PV.\"Default\"=true " +
            "left join \"ProductUnits\" as pu on pu.\"Id\"=P.\"UnitId\" " +
            "left join \"Vats\" V on P.\"VatId\" = V.\"Id\" " +
            "left join \"Employees\" E on d.\"SalesOrder_EmployeeId\" = E.\"Id\" " +
            "left join \"Banks\" B on d.\"BankId\" = B.\"Id\" " +
            "where d.\"Id\" = {0} ORDER BY Item.\"IndexNumber\" ";

        // FromSqlRaw turns the {0} placeholder into a database parameter for the id. Results are
        // read without tracking.
        List<SalesOrderFetchFlatModel>? models = Context.SalesOrderFetchFlatModel
            .FromSqlRaw(sqlSalesOrder, SalesOrderId).AsNoTracking<SalesOrderFetchFlatModel>().ToList();
        return models;
    }

    /// <summary>
    /// Number runs before the clock check, so a rejected call saves nothing.
    /// </summary>
    public SalesOrderFetchModel CreateOrder(SalesOrder salesOrder)
    {
        int number = Number();
        CheckStatusClockIn(salesOrder.ClId);
        // With number 12 the order gets code DRAFT#12.
        salesOrder.Code = $"DRAFT#{number}";
        salesOrder.Number = number;
        salesOrder.Date = DateTime.Now;
        salesOrder.LastUpdated = salesOrder.Date;
        salesOrder.SubTotal = salesOrder.VatAmount = 0;
        // A Held status is kept; any other incoming status is replaced by Draft.
        if (salesOrder.Status != DocumentStatus.Held)
        {
            salesOrder.Status = DocumentStatus.Draft;
        }

        // An empty table id is stored as null, which later skips the reservation lookup.
        if (salesOrder.TableId.IsNullOrEmpty())
        {
            salesOrder.TableId = null;
        }

        // Sales day assignment runs when the setting is unset or true; when false, SalesDay keeps
        // its incoming value.
        if (!_posConfig.AutomaticallyCloseOrder.HasValue ||
            (_posConfig.AutomaticallyCloseOrder.HasValue && _posConfig.AutomaticallyCloseOrder.Value))
        {
            // The day boundary comes from the time of day in the configured ClosedTime, or 05:30
            // by default. With a 06:00 boundary and an order at 03:00, SalesDay becomes
            // yesterday's date.
            DateTime ClosedTime = DateTime.Today.AddHours(_posConfig.ClosedTime.HasValue
                ? _posConfig.ClosedTime.Value.TimeOfDay.TotalHours
                : 5.5);
            // Only the date part of this value is used, so its hour offset does not affect the
            // result.
            DateTime YesterdayClosedTime = (DateTime.Today.AddDays(-1).Date).AddHours(5.5);
            if (DateTime.Now >= ClosedTime)
            {
                salesOrder.SalesDay = DateTime.Now.Date;
            }
            else
            {
                salesOrder.SalesDay = YesterdayClosedTime.Date;
            }
        }

        if (salesOrder.TableId.IsNotNull())
        {
            // Looks for a reservation covering the order's creation time on this table.
            Guid? ReservationId = CheckHasReservation(salesOrder.TableId.Value, salesOrder.Date.Value);
            if (ReservationId.IsNotNull())
            {
                salesOrder.ReservationId = ReservationId;
            }
        }

        salesOrder.IsValid();

        Context.SalesOrders.Add(salesOrder);
        Context.SaveChanges();

        // Reloads through the SQL path so the returned model carries joined names and an item
        // list.
        return GetOrder(salesOrder.Id);
    }

    /// <summary>
    /// Finds a reservation on the table whose window, from its date through ReservationDuration
    /// hours later, contains the given time. Only statuses 0 and 1 count. A reservation at 19:00
    /// with a duration of 2 matches an order at 20:15. Returns the first match's id, or null.
    /// </summary>
    private Guid? CheckHasReservation(Guid tableId, DateTime date)
    {
        // The configuration table is joined on a condition that holds for every row, only to read
        // ReservationDuration. Dates are written into the text in a fixed format, while the table
        // id is passed as parameter {0}.
        string sql = "select r.* from \"Reservations\" as r" +
                     " inner join \"ReservationTables\" as rt on rt.\"ReservationId\"=r.\"Id\"" +
                     " left join \"PosConfiguations\" as p on p.\"Id\" is not null" +
                     " where r.\"Date\"<='" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' and (r.\"Date\" + interval '1 hour' * p.\"ReservationDuration\") >='" + date.ToString("yyyy-MM-dd HH:mm:ss.fff") + "'" +
                     "and (r.\"Status\"=0 or r.\"Status\"=1) and rt.\"TableId\"={0}";


        Reservation? reservation = Context.Reservations
            .FromSqlRaw(sql, tableId).AsNoTracking<Reservation>().FirstOrDefault();
        return reservation?.Id;
    }
    
    /// <summary>
    /// Throws HandoutIsClosed when the clock record exists and its Status is true. A null or
    /// unknown id finds no record and passes.
    /// </summary>
    public void CheckStatusClockIn(Guid? clId)
    {
        EmployeeClockTime? exist = Context.EmployeeClockTimes.AsNoTracking<EmployeeClockTime>()
            .Where(k => k.Id == clId).FirstOrDefault();
        if (exist != null && exist.Status)
        {
            throw new DralazaGeneralException("HandoutIsClosed");
        }
        
    }
    

    /// <summary>
    /// Returns the highest SalesOrder number in the current business day plus one, or 1 when the
    /// day has none yet.
    /// </summary>
    public int Number()
    {
        DateTime ClosedTime = DateTime.Today.AddHours(5.5);
        DateTime YesterdayClosedTime = (DateTime.Today.AddDays(-1).Date).AddHours(5.5);

        string dates = "";
        // From 05:30 onward the window only has a lower bound at today's 05:30. At 02:00 it runs
        // from 05:30 yesterday to 05:30 today.
        if (DateTime.Now >= ClosedTime)
        {
            dates = " and d.\"Date\">= '" + ClosedTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
        }
        else
        {
            dates = " and d.\"Date\"<= '" + ClosedTime.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                    "' AND d.\"Date\">=  '" + YesterdayClosedTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
        }

        string sqlNumber = "select (COALESCE(max(d.\"Number\"),0)+1) as \"Number\" from \"Documents\" d where d.\"Discriminator\"='SalesOrder' " +
                           dates;

        // An aggregate query always returns one row, so the result is not null-checked.
        MaxNumberModel number = Context.MaxNumberModel
            .FromSqlRaw(sqlNumber).AsNoTracking<MaxNumberModel>().FirstOrDefault()!;
        return number.Number;
    }

    /// <summary>
    /// Returns the employee who owns the table. A null or empty requested employee returns null
    /// without touching the table, and a missing table also returns null.
    /// </summary>
    public Guid? GetEmployeeIdTable(Guid tableId, Guid? employeeId)
    {
        if (employeeId.IsNullOrEmpty())
        {
            return null;
        }

        var table = Context.Tables.FirstOrDefault(g => g.Id == tableId);
        // An unassigned table is claimed for the requester and marked Occupied. An already
        // assigned table returns its current employee, who may differ from the requester.
        if (table != null && (table.EmployeeId.IsNullOrEmpty() || table.EmployeeId == Guid.Empty))
        {
            table.EmployeeId = employeeId.Value;
            table.Status = TableStatus.Occupied;
            Context.Tables.Update(table);
            Context.SaveChanges();
            return employeeId;
        }
        else if (table != null)
            return table.EmployeeId;

        return null;
    }

    /// <summary>
    /// Lists the current business day's orders for one table, or orders without a table when
    /// tableId is empty. Each order comes with its item count, which is 0 when it has no items.
    /// </summary>
    public List<SalesOrderModelStatus> GetOrdersWithoutItemsRaw(Guid? tableId, Guid? employeeId, int filter)
    {
        DateTime ClosedTime = DateTime.Today.AddHours(5.5);
        DateTime YesterdayClosedTime = (DateTime.Today.AddDays(-1).Date).AddHours(5.5);

        string dates = "";
        if (DateTime.Now >= ClosedTime)
        {
            dates = " d.\"Date\">= '" + ClosedTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
        }
        else
        {
            dates = " d.\"Date\"<= '" + ClosedTime.ToString("yyyy-MM-dd HH:mm:ss.fff") +
                    "' AND d.\"Date\">=  '" + YesterdayClosedTime.ToString("yyyy-MM-dd HH:mm:ss.fff") + "' ";
        }

        // The parameter array must match the SQL: {0} appears only when a table id is given.
        object[] parameters = tableId.IsNullOrEmpty() ? Array.Empty<object>() : new object[] { tableId!.Value };

        // Filter 0 drops Closed, Paid and Cancelled orders. Filter 1 keeps only Closed, and filter
        // 2 drops Closed and Invoiced. Any other value applies no status condition.
        string sql = "select d.\"Id\", \"SalesOrder_EmployeeId\" as \"EmployeeId\",t.\"EmployeeId\" as \"TableEmployeeId\"," +
                     "t.\"Id\" as \"TableId\", d.\"SubTotal\", Count(Di.\"Id\") as ItemsCount " +
                     " from \"Documents\" d left join \"Tables\" t on d.\"SalesOrder_TableId\" =t.\"Id\" left join \"DocumentItems\" DI on d.\"Id\" = DI.\"DocumentId\" where " +
                     (tableId.IsNullOrEmpty() ? "d.\"SalesOrder_TableId\" is null" : " t.\"Id\"= {0}") + " AND " +
                     dates + ((filter == 0) ? " AND (d.\"Status\" != " + (int)DocumentStatus.Closed +
                                              " AND d.\"Status\" != " + (int)DocumentStatus.Paid +
                                              " AND d.\"Status\" != " + (int)DocumentStatus.Cancelled + ")" : "") +
                     ((filter == 1)
                         ? " AND (d.\"Status\" = " + (int)DocumentStatus.Closed + ") "
                         : " ") + ((filter == 2)
                         ? " AND (d.\"Status\" != " + (int)DocumentStatus.Closed +
                           " AND d.\"Status\" != " + (int)DocumentStatus.Invoiced + ") "
                         : " ") +
                     "group by  d.\"Id\", \"SalesOrder_EmployeeId\" ,t.\"EmployeeId\" ,t.\"Id\" , d.\"SubTotal\" ";

        List<SalesOrderModelStatus>? models = Context.SalesOrderModelStatus
            .FromSqlRaw(sql, parameters).AsNoTracking<SalesOrderModelStatus>().ToList();
        return models;
    }
}
