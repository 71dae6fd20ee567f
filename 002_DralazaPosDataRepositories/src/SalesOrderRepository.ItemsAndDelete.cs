/*
 * Covers the line-level reads and the delete paths for sales orders. It removes orders that have
 * no lines and settles the table's status and waiter, and reads order lines with raw SQL, split
 * into plain products and compound products expanded into their components. It also totals a
 * clock-in's expenses and staff budget, and deletes a whole order with audit rows. Raw queries
 * pass values through {0} placeholders as parameters and return untracked rows. The
 * Z.EntityFramework.Plus Update and Delete calls hit the database at once, while DeleteOrder's
 * removals wait for SaveChanges.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Helpers;
using Z.EntityFramework.Plus;

namespace Dralaza.Pos.Data.Repositories;

public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
{
    public bool DeleteOrderWithZeroItems(Guid? tableId, Guid? employeeId, int filter,bool isAdmin = false)
    {
        var allOrders = GetOrdersWithoutItemsRaw(tableId, employeeId,filter);
        var deletedCount = 0;

        // Orders are split by whether they belong to the given employee; the other employees'
        // orders decide who keeps the table.
        var allCurrentEmployeeOrders = allOrders
            .Where(g => g.EmployeeId == employeeId).ToList();
        var allOtherEmployeeOrders = allOrders.
            Where(g => g.EmployeeId != employeeId).ToList();

        if (allOtherEmployeeOrders.Count == 0)
        {
            // With no other employee's orders, the table is freed only when none of the current
            // employee's orders reports a line count above zero.
            if (!tableId.IsNullOrEmpty() && allCurrentEmployeeOrders.Where(g => g.ItemsCount > 0).Count() == 0)
            {
                Context.Tables.Where(g => g.Id == tableId).Update(t => new Table { EmployeeId = null, Status = TableStatus.Free });
            }
        }
        else
        {
            if (!tableId.IsNullOrEmpty() && !isAdmin)
            {
                // For a non-admin, the table goes to the first other employee's order and stays
                // busy.
                Context.Tables.Where(g => g.Id == tableId).Update(t => new Table { EmployeeId = allOtherEmployeeOrders.FirstOrDefault().EmployeeId, Status = TableStatus.Busy });
            }
            else if (tableId != null)
            {
                // For an admin, other employees' orders with no lines are deleted at once, and the
                // table is freed only if at least one row went.
                var _isDeleted = Context.SalesOrders.Where(g => allOtherEmployeeOrders.Select(k => k.Id).Contains(g.Id) &&
               !g.SalesOrderItems.Any()).Delete();
                deletedCount += _isDeleted;
                if (_isDeleted > 0)
                {
                    Context.Tables.Where(g => g.Id == tableId).Update(t => new Table { Status = TableStatus.Free });
                }

            }
        }


        if (allCurrentEmployeeOrders.Count > 0)
        {

            // The bulk Delete runs immediately and returns the affected row count, which
            // SaveChanges does not report.
            deletedCount += Context.SalesOrders.Where(g => allCurrentEmployeeOrders.Select(k => k.Id).Contains(g.Id) &&
            !g.SalesOrderItems.Any()).Delete();
        }
        
        try
        {
            // The bulk operations bypass change tracking, so deletedCount is added to the result.
            // Because they have already run, a failing SaveChanges still returns true.
            return Context.SaveChanges() > 0 || deletedCount > 0;
        }
        catch
        {
            return true;
        }
    }

    public List<SalesOrderItemFetchModel> GetOrderItemsRaw(Guid documentId)
    {
        // Keeps lines whose product decreases stock and is no kind of combo; Vat is returned as a
        // constant 0.
        var sqlStatement = @"SELECT d.""Id"" AS ""SalesOrderItemId"", d.""DocumentId"" AS ""SalesOrderId"", d.""IndexNumber"",P.""IsCombo"",P.""IsDynamicCombo"",P.""IsMultiCombo"", P.""Price"", P.""CourseSpliter"", P.""StaffPrice"", P.""VatId"", d.""IsPrinted"",d.""LastQuantity"",d.""PricePerUnit"", d.""ProductId"",P.""Name"" AS ""ProductName"" ,d.""Quantity"", 0 AS ""Vat"", d.""LastUpdatedQuantity"", d.""Description"",d.""IsComboItem"", d.""ComboParentId"", d.""LastUpdated"" as ""ItemLastUpdated"" , P.""ProductType"", P.""PriceType"", P.""ServiceFee"" as ""ProductServiceFee"", d.""ServiceFee"",""IntegrationData"" FROM ""DocumentItems"" d inner join ""Products"" P on ""d"".""ProductId"" = P.""Id"" left join ""Products"" pdi on d.""ProductId"" = pdi.""Id"" WHERE P.""StockDecrease""=TRUE and P.""IsDynamicCombo""=FALSE and P.""IsMultiCombo""=FALSE AND P.""IsCombo""=FALSE AND d.""SalesOrderId""={0}";

        var rawResult = Context.SalesOrderItemFetchModel.FromSqlRaw(sqlStatement, documentId).AsNoTracking().ToList();
        return rawResult;
    }

    public List<ProductItemStockModel> GetOrderItemsNotCompoundRaw(Guid documentId)
    {
        // A negative unit price flips the quantity's sign, so a line priced -2.50 with quantity 3
        // yields -3 for stock.
        var sqlStatement = @"SELECT d.""ProductId"", CASE WHEN d.""PricePerUnit""<0 THEN (-1)*d.""Quantity"" ELSE d.""Quantity"" END as ""Quantity"" FROM ""DocumentItems"" d inner join ""Products"" P on ""d"".""ProductId"" = P.""Id"" WHERE P.""StockDecrease""=TRUE and P.""ProductType""=0 and P.""IsDynamicCombo""=FALSE and P.""IsMultiCombo""=FALSE AND P.""IsCombo""=FALSE AND d.""SalesOrderId""={0}";

        var rawResult = Context.ProductItemStockModel.FromSqlRaw(sqlStatement, documentId).AsNoTracking().ToList();
        return rawResult;
    }

   

    /// <summary>
    /// Compound products (ProductType 1) are expanded into one row per component from ProductItems.
    /// </summary>
    public List<ProductItemStockModel> GetOrderItemsCompoundRaw(Guid documentId, DeliveryType deliveryType)
    {
        string filterStockFlag = "";
        // The delivery type picks which component stock flag must be set; any other delivery type
        // adds no extra filter. The appended text is fixed, so only documentId is a parameter.
        if (deliveryType == DeliveryType.Inhouse)
        {
            filterStockFlag = @" and pdi.""StockInHouse""=TRUE ";
        }
        else if (deliveryType == DeliveryType.Delivery)
        {
            filterStockFlag = @" and pdi.""StockDelivery""=TRUE ";
        }
        else if (deliveryType == DeliveryType.Takeaway)
        {
            filterStockFlag = @" and pdi.""StockTakeAway""=TRUE ";
        }

        // Component quantity times line quantity, with a missing component quantity counted as 1,
        // so 2 per unit on a line of 3 gives 6.
        var sqlStatement = @"SELECT pdi.""ProductId"", (COALESCE(pdi.""Quantity"",1) * d.""Quantity"") as ""Quantity"" FROM ""DocumentItems"" d inner join ""Products"" P on ""d"".""ProductId"" = P.""Id"" inner join ""ProductItems"" pdi on pdi.""ParentProductId"" = P.""Id"" WHERE P.""StockDecrease""=TRUE and P.""ProductType""=1 " + filterStockFlag + @" and P.""IsDynamicCombo""=FALSE and P.""IsMultiCombo""=FALSE AND P.""IsCombo""=FALSE AND d.""SalesOrderId""={0}";
        var rawResult = Context.ProductItemStockModel.FromSqlRaw(sqlStatement, documentId).AsNoTracking().ToList();
        return rawResult;
    }


    public EmplooyeExpensesModel GetEmployeeInfoClockin(Guid ClockInId)
    {
        // budgetAmount is the employee's FoodLimit minus the VAT-inclusive total of staff-flagged
        // sales orders on this clock-in, so a limit of 20 with 12.50 of staff orders gives 7.50.
        // totalAmount counts that clock-in's sales orders. The left join yields 0 for both when
        // there are none.
        string sqlStatement = @"select (select coalesce(sum(we.""Amount"") ,0) from ""WaiterExpenses"" we where we.""EmployeeClockinId"" =ec.""Id"" ) as ""expensesAmount"", coalesce(E.""FoodLimit"",0)-coalesce(Staff,0) as ""budgetAmount"", coalesce(Count,0) as ""totalAmount"" from ""EmployeeClockTimes""  as ec inner join ""Employees"" E on E.""Id"" = ec.""EmployeeId"" left join((select ""ClId"",sum(coalesce(Case when ""Documents"".""StaffFlag"" then ""Documents"".""VatAmount""+""Documents"".""SubTotal"" else 0 end ,0)) as Staff,count(""Id"") as Count from ""Documents"" where  ""Documents"".""Discriminator""='SalesOrder' AND ""ClId"" ={0} group by ""ClId"")) as doc on ""ClId"" = ec.""Id"" where ec.""Id""={0} ";
        // Null when no clock-in row matches.
        var rawResult = Context.EmplooyeExpensesModels.FromSqlRaw(sqlStatement, ClockInId).AsNoTracking().FirstOrDefault();
        return rawResult;
    }
    /// <summary>
    /// Writes a single line's unit price straight to the database outside change tracking. Returns
    /// false when no row matched or the statement throws.
    /// </summary>
    private bool updateServiceProductPrice(double PricePerUnit, Guid SalesOrderItemId)
    {
        try
        {
            string sqlStatement = "update \"DocumentItems\" set \"PricePerUnit\"={0} where \"Id\"={1}";
            return Context.Database.ExecuteSqlRaw(sqlStatement, PricePerUnit, SalesOrderItemId) > 0;
        }
        catch
        {

            return false;
        }
    }

    /// <summary>
    /// Deletes an order with its lines, payments and kitchen-display lines, keeping a record of
    /// each deleted line for the deleted-records report, and frees the table when no other open
    /// order is left on it. Null when the order does not exist.
    /// </summary>
    public bool? DeleteOrder(Guid documentId, Guid deletedByEmployeeId, Guid? tableId)
    {
        var salesOrder = Context.SalesOrders.Include(g => g.SalesOrderItems).FirstOrDefault(g => g.Id == documentId);
        if (salesOrder == null) return null;

        // Audit rows are built before the removals so each line's data is still on the loaded
        // entities.
        foreach (var item in salesOrder.SalesOrderItems)
            Context.DocumentAudits.Add(AuditRepository.DeletedLine(item, salesOrder, deletedByEmployeeId));
        // Display-screen lines and payments are removed before the lines and the order, and all of
        // it is committed together by SaveChanges.
        Context.DisplayScreenOrderItems.RemoveRange(Context.DisplayScreenOrderItems.Where(g => g.DocumentId == documentId));
        Context.Payments.RemoveRange(Context.Payments.Where(g => g.DocumentId == documentId));
        Context.SalesOrderItems.RemoveRange(salesOrder.SalesOrderItems);
        Context.SalesOrders.Remove(salesOrder);

        // The table is kept while any other order on it is Open, Printed or Ammended.
        if (!tableId.IsNullOrEmpty() && !Context.SalesOrders.Any(g => g.TableId == tableId && g.Id != documentId &&
                (g.Status == DocumentStatus.Open || g.Status == DocumentStatus.Printed || g.Status == DocumentStatus.Ammended)))
        {
            // Loaded with tracking so the status and waiter changes are saved with the deletions.
            var table = Context.Tables.AsTracking().FirstOrDefault(t => t.Id == tableId);
            if (table != null)
            {
                table.Status = TableStatus.Free;
                table.EmployeeId = null;
            }
        }
        return Context.SaveChanges() > 0;
    }
}
