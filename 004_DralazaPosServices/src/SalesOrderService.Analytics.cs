/*
 * Builds sales analytics from TransactionsItem rows through Entity Framework Core queries on
 * context.Context. Two methods aggregate the rows from GetItemsWithStatisticsBase into
 * CompositeItemStats. The others filter transactions to whole days between from and to, group them
 * by a key such as item, date, type, payment method, user, tax or name, and project ItemsGrouping
 * rows with sums of Total per TransactionType. Several methods first load Company rows to name
 * each group, falling back to "General Tax". GetItems and the companies overload of
 * GetGroupedByDateItems pass their rows to Evaluate with a list of group titles.
 */
using Microsoft.EntityFrameworkCore;
using Repository.Pattern.UnitOfWork;
using Services.Contracts;
using Dralaza.Common.Model;
using Dralaza.Common.Model.AccountLookup;
using Dralaza.Common.Model.Authentication;
using Dralaza.Common.Model.CompositeItemStats;
using Dralaza.Common.Model.CompositeItemStats.Grouping;
using Dralaza.Common.Model.Customer;
using Dralaza.Common.Model.Items;
using Dralaza.Common.Model.SalesOrders;
using Dralaza.Quickbooks.Service.Contract;
using Dralaza.Quickbooks.Service.Model.CreditCardPayments;
using Dralaza.Quickbooks.Service.Model.CustomerV3Schema;
using Dralaza.Quickbooks.Service.Model.Invoice;
using Dralaza.Quickbooks.Service.Model.Login;
using Dralaza.Quickbooks.Service.Model.QueryResponse;
using Dralaza.Quickbooks.Service.V3.Model.SalesReceiptSchema;
using Dralaza.Quickbooks.Service.V3.Model.Enums;
using Dralaza.Quickbooks.Service.V3.Model.Payment;
using Dralaza.Quickbooks.Service.V3.Service;
using Dralaza.Utils;
using Swashbuckle.AspNetCore.Annotations;
using Repository.Pattern.DataContext;
using Services.Pattern;
using Service.Pattern;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Data;
using Dralaza.Capella.Services;
using Dralaza.Common.Model.Orders;
using Dralaza.Pos.Services.Configuration;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        #region Close Out Api
        /// <summary>
        /// Builds one CompositeItemStats per distinct Code and Name pair from the rows of
        /// GetItemsWithStatisticsBase. The companies argument decides which Company rows are loaded
        /// into _companies before those base rows are fetched.
        /// </summary>
        public async Task<List<CompositeItemStats>> GetItemsWithStatistics(DateTime? from, DateTime? to, List<Guid>? companies = null)
        {
            // A non-empty companies list loads just the matching Company rows. A null or empty
            // list instead calls the company service's GetPageAsync with 0 and ushort.MaxValue
            // (65535) and takes its Models.
            var _companies = companies?.Count > 0 ?
                await context.Context.Set<Company>().Where(a => companies.Contains(a.Id)).ToListAsync() :
                (await _companyservice.GetPageAsync(0, ushort.MaxValue)).Models;

            // A null result from the base call ends the method with null rather than an empty
            // list, so callers must check for null.
            var items = await GetItemsWithStatisticsBase(from, to);
            if (items == null) return null;

            // Code and Name are grouped together, so two items that share a code but differ in
            // name produce separate rows.
            var grp = items
                .GroupBy(a => new { a.Code, a.Name });

            // The four Drink and Package sums count paid rows only. DrinkPackageComplementar and
            // PackageComplementar use the same filter and so hold the same value, as do Itbms and
            // ItbmsTotal. Available, CostPrice, Price and CostPriceTotal are parsed from fields
            // outside the group, so every group gets the same values. Returned is the summed
            // Quantity of Return rows, and is 0 when the group has no Return row and no row with a
            // null Order. For example, Return quantities 1 and 2 give 3. Sold sums Quantity over
            // paid rows that are not returns.
            return grp.Select(g =>
                new CompositeItemStats
                {
                    DrinkDrink = g.Where(s => s.Drink && s.Paid).Sum(s => s.Total),
                    DrinkPackageComplementar = g.Where(s => !s.Drink && s.Paid && s.Package > 0).Sum(s => s.Total),
                    DrinkPackage = g.Where(s => s.Drink && s.Paid && s.Package > 0).Sum(s => s.Total),
                    PackageComplementar = g.Where(s => !s.Drink && s.Paid && s.Package > 0).Sum(s => s.Total),
                    Available = NumberParser.Parse(_active.Value.ToString()),
                    CategoryGuid = g.FirstOrDefault().CategoryId,
                    Code = g.Key.Code,
                    Guid = g.FirstOrDefault().ItemId,
                    Itbms = g.Where(s => s.ItbmsTotal > 0).Select(g => NumberParser.Parse(g.ItbmsTotal.ToString())).Sum(),
                    ItbmsTotal = g.Where(s => s.ItbmsTotal > 0).Select(g => NumberParser.Parse(g.ItbmsTotal.ToString())).Sum(),
                    CostPrice = NumberParser.Parse(_costPrice.Value.ToString()),
                    IsDrink = false,
                    Name = g.Key.Name,
                    Order = 0,
                    Price = NumberParser.Parse(_price.Value.ToString()),
                    CostPriceTotal = NumberParser.Parse(_costPricetotal.Value.ToString()),
                    Total = NumberParser.Parse(g.Where(_ => _ is not null).Sum(s => s.Total)?.ToString()),
                    Adjustments = NumberParser.Parse(g
                                    .Where(s => s.Type == TransactionType.Adjust)
                                    .Sum(s => s.Total)?.ToString()),
                    Returned = g
                        .Where(s => s.Order == null || s.Type == TransactionType.Return)
                        .Any()
                        ? NumberParser.Parse(g.Where(s => s.Type == TransactionType.Return)
                                        .Sum(s => s.Quantity)?.ToString())
                        : 0,
                    Sold = NumberParser.Parse(g
                            .Where(s => s.Paid && s.Type != TransactionType.Return)
                            .Sum(s => s.Quantity)
                            .ToString())
                }).ToList();
        }

        /// <summary>
        /// Uses the same per-field aggregation as GetItemsWithStatistics, but each group is one
        /// Name, Code and GroupedDate. An item therefore gets one row per GroupedDate value, and
        /// that key is copied into the result. No Company rows are loaded here, and a null base
        /// result again returns null.
        /// </summary>
        public async Task<List<CompositeItemStats>> GetGroupedByDateItemsWithStatistics(DateTime? from, DateTime? to)
        {
            var items = await GetItemsWithStatisticsBase(from, to);
            if (items == null) return null;

            var grp = items.GroupBy(a => new { a.Name, a.Code, a.GroupedDate }).ToList();

            // An item with rows on two GroupedDate values yields two entries. Each entry's Sold
            // counts only the paid non-return quantities of its own date.
            return grp.Select(g =>
                new CompositeItemStats
                {
                    DrinkDrink = g.Where(s => s.Drink && s.Paid).Sum(s => s.Total),
                    DrinkPackageComplementar = g.Where(s => !s.Drink && s.Paid && s.Package > 0).Sum(s => s.Total),
                    DrinkPackage = g.Where(s => s.Drink && s.Paid && s.Package > 0).Sum(s => s.Total),
                    PackageComplementar = g.Where(s => !s.Drink && s.Paid && s.Package > 0).Sum(s => s.Total),
                    Available = NumberParser.Parse(_active.Value.ToString()),
                    CategoryGuid = g.FirstOrDefault().CategoryId,
                    Code = g.Key.Code,
                    Guid = g.FirstOrDefault().ItemId,
                    Itbms = g.Where(s => s.ItbmsTotal > 0).Select(g => NumberParser.Parse(g.ItbmsTotal.ToString())).Sum(),
                    ItbmsTotal = g.Where(s => s.ItbmsTotal > 0).Select(g => NumberParser.Parse(g.ItbmsTotal.ToString())).Sum(),
                    CostPrice = NumberParser.Parse(_costPrice.Value.ToString()),
                    IsDrink = false,
                    Name = g.Key.Name,
                    Order = 0,
                    Price = NumberParser.Parse(_price.Value.ToString()),
                    CostPriceTotal = NumberParser.Parse(_costPricetotal.Value.ToString()),
                    Total = NumberParser.Parse(g.Where(_ => _ is not null).Sum(s => s.Total)?.ToString()),
                    Adjustments = NumberParser.Parse(g
                                    .Where(s => s.Type == TransactionType.Adjust)
                                    .Sum(s => s.Total)?.ToString()),
                    Returned = g
                        .Where(s => s.Order == null || s.Type == TransactionType.Return)
                        .Any()
                        ? NumberParser.Parse(g.Where(s => s.Type == TransactionType.Return)
                                        .Sum(s => s.Quantity)?.ToString())
                        : 0,
                    Sold = NumberParser.Parse(g
                            .Where(s => s.Paid && s.Type != TransactionType.Return)
                            .Sum(s => s.Quantity)
                            .ToString()),
                    GroupedDate = g.Key.GroupedDate
                }).ToList();
        }
        #endregion

        #region GroupMethods

        /// <summary>
        /// Title list shared by GetItems and GetGroupedByDateItems and handed to Evaluate together
        /// with their rows. It holds one entry named "General Tax" with four values and
        /// ColspanTitle 6. Those callers read it through ToList or Append and never replace or
        /// resize the array.
        /// </summary>
        private TransactionItemsGroupTitle[] groupTitles = new[]
        {
            new TransactionItemsGroupTitle { Name = "General Tax", Values = new[] { "IVG", "IV5", "IV7", "IV16" }, IsDefaultValue = false, ColspanTitle = 6 },
        };

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>        
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="companies"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetItemsGroupedById(DateTime from, DateTime to, IEnumerable<Guid> companies = null)
        {
            // Uses the same company loading as GetItemsWithStatistics. Here the list supplies each
            // group's Company name.
            var _companies = companies?.Count() > 0 ?
                await context.Context.Set<Company>().Where(a => companies.Contains(a.Id)).ToListAsync() :
                (await _companyservice.GetPageAsync(0, ushort.MaxValue)).Models;

            // Dates are compared on their date part only, so both from and to are inclusive whole
            // days whatever their time of day. A group is one item sold at one terminal with one
            // cost price and one company. A change in cost price therefore splits the item into
            // separate rows. Count sums the quantities of all transaction types, including returns
            // and adjustments. The averages use Normal rows only and come out null when a group
            // has no Normal rows. The (double?) cast followed by ?? 0 makes an empty filtered sum
            // yield 0 instead of failing. Complimentary rows are counted in CardPayment, not in
            // CashPayment. Company falls back to "General Tax" when the item has no company or the
            // company is not in the loaded list.
            var items = context.Context.Set<TransactionsItem>()                                
                .Where(item => item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Date)
                .GroupBy(item => new { item.TerminalName, item.ItemId, item.Name, item.CostPrice, item.CompanyId })
                .Select(g => new ItemsGrouping
                {
                    Code = g.Key.ItemId.ToString(),
                    Description = g.Key.Name,
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.CostPrice),  
                    AveragePrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.AveragePrice),                  
                    Payment = g                        
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g                        
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g                        
                        .Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g                        
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,                    
                    Stock = GetStockCount(g.Key.ItemId, g.Key.TerminalName),
                    ControlStock = g
                        .Where(s => s.InventoryType == InventoryType.Control_Stock)
                        .Sum(s => s.Package),
                    CompanyId = g.Key.CompanyId,
                    ContainsTax = g.Key.CompanyId.HasValue,
                    Company = _companies.FirstOrDefault(a => g.Key.CompanyId.HasValue && (a.Id == g.Key.CompanyId))?.Name ?? "General Tax",
                });
            // No ordering is applied, so groups come back in database order. ToArray runs the
            // query synchronously, and the company load above is the only awaited work.
            return items.ToArray();
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>        
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="companies"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetItems(DateTime from, DateTime to, IEnumerable<Guid> companies = null)
        {
            // Loads the Company rows that name each group. A group whose CompanyId is null or not
            // among them gets "General Tax".
            var _companies = companies?.Count() > 0 ?
                await context.Context.Set<Company>().Where(a => companies.Contains(a.Id)).ToListAsync() :
                (await _companyservice.GetPageAsync(0, ushort.MaxValue)).Models;

            // A group is one calendar day, one item name and one company, and the results are
            // ordered newest day first. SalesTax is the average of ItbmsTotal across the group
            // once at least one row has a nonzero tax. For example, rows with tax 0, 1.4 and 2.8
            // give 1.4. TaxCost is the same average without the Return rows, under the same
            // condition. ContainsTax is true when any row in the group
            // has a CompanyId.
            var items = context.Context.Set<TransactionsItem>()
                .Where(item => item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Date)
                .GroupBy(item => new { item.DateAdded.Date, item.Name, item.CompanyId })
                .Select(g => new ItemsGrouping
                {
                    Date = g.Key.Date,
                    Description = g.Key.Name,
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.CostPrice),
                    AveragePrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.AveragePrice),
                    Payment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g
                        .Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    SalesTax = g.Count(g => Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString())) 
                        : 0,  
                    TaxCost = g.Count(g => 
                        Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1 
                        ? g.Where(s => s.Type != TransactionType.Return).Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString())) 
                        : 0,
                    CompanyId = g.Key.CompanyId,
                    ContainsTax = g.Count(g => g.CompanyId.HasValue) >= 1,
                    Company = _companies.FirstOrDefault(a => a.Id == g.Key.CompanyId)?.Name ?? "General Tax",
                })
                .OrderByDescending(a => a.Date);
            // Unlike GetItemsGroupedById, CashPayment here also counts Complimentary rows, so a
            // Complimentary total appears in both CashPayment and CardPayment. Evaluate receives
            // the title list and the rows, already ordered newest Date first.
            return groupTitles.ToList().Evaluate(items.ToArray());
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByType(Guid id, DateTime from, DateTime to)
        {
            // Restricts rows to the single item given by id over whole days from from to to, and
            // makes one group per TransactionType. Code and Description both hold the type's name.
            // Because each group holds one type, the type filters below leave most fields at zero:
            // in the Card group only Count, CardPayment and LastSold carry values, while the
            // Complimentary group adds its total to both Payment and CardPayment. AverageCostPrice
            // and AveragePrice are non-null only in the Normal group.
            var items = context.Context.Set<TransactionsItem>()
                .Where(item => item.DateAdded.Date >= from.Date &&
                    item.DateAdded.Date <= to.Date && item.ItemId == id)
                .GroupBy(item => item.Type)
                .Select(g => new ItemsGrouping
                {
                    Code = g.Key.ToString(),
                    Description = $"{g.Key}",
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.CostPrice),
                    AveragePrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.AveragePrice),
                    Payment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g
                        .Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                });

            // The type groups come back unordered, and the query runs synchronously inside this
            // async method.
            return items.ToArray();
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByPaymentMethod(Guid id, DateTime from, DateTime to)
        {          
            // Rows are grouped by the PaymentMethod string, so methods that differ only in letter
            // case form separate groups. Code and Description hold the payment method, while
            // BankName and BankReference come from the first row of the group. Rows with a null
            // PaymentMethod form their own
            // group, and in that group Count, Payment and the averages come out as zero or null.
            // The Cash, Card and Bank columns use case-insensitive substring matches on the method
            // name. "Efectivo" and "Complimentary" count as cash, and "Debit" or "Credit" count as
            // card.
            var items = context.Context.Set<TransactionsItem>()
                .Where(item => item.DateAdded.Date >= from.Date &&
                    item.DateAdded.Date <= to.Date && item.ItemId == id)
                .GroupBy(item => item.PaymentMethod)
                .Select(g => new ItemsGrouping
                {
                    Code = $"{g.Key}",
                    Description = $"{g.Key}",
                    Count = g.Where(g => g.PaymentMethod != null).Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(g => g.PaymentMethod != null).Average(s => s.CostPrice),
                    AveragePrice = g.Where(g => g.PaymentMethod != null).Average(s => s.AveragePrice),
                    Payment = g
                        .Where(g => g.PaymentMethod != null).Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(g => g.PaymentMethod != null && (g.PaymentMethod.ToLower().Contains("Cash".ToLower()) || g.PaymentMethod.ToLower().Contains("Efectivo".ToLower()) || g.PaymentMethod.ToLower().Contains("Complimentary".ToLower())))
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g
                        .Where(g => g.PaymentMethod != null && (g.PaymentMethod.ToLower().Contains("Debit".ToLower()) || g.PaymentMethod.ToLower().Contains("Credit".ToLower())))
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(g => g.PaymentMethod != null && g.PaymentMethod.ToLower().Contains("Bank".ToLower()))
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankName = g.FirstOrDefault().BankName,
                    BankReference = g.FirstOrDefault().BankReference
                });

            // Unlike the type and user breakdowns, Payment here sums every row that has a method,
            // whatever its TransactionType, so Return and Adjust totals are included in it.
            return items.ToArray();
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByUser(Guid id, DateTime from, DateTime to)
        {
            // Restricts rows to the item id and groups them by ClerkId. Code and Description both
            // take the Email of the User whose Id equals that ClerkId, looked up separately for
            // each field. Payment counts Normal, Recover and Complimentary totals, while
            // CashPayment leaves Complimentary out. For rows of 10 Normal and 4 Complimentary,
            // Payment is 14, CashPayment 10 and CardPayment 4.
            var items = context.Context.Set<TransactionsItem>()
                .Where(item => item.DateAdded.Date >= from.Date &&
                    item.DateAdded.Date <= to.Date && item.ItemId == id)
                .GroupBy(item => item.ClerkId)
                .Select(g => new ItemsGrouping
                {
                    Code = context.Context.Set<User>().FirstOrDefault(f => f.Id == g.Key).Email,
                    Description = $"{context.Context.Set<User>().FirstOrDefault(f => f.Id == g.Key).Email}",
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.CostPrice),
                    AveragePrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.AveragePrice),
                    Payment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g
                        .Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                });

            // The ClerkId groups are returned in no particular order.
            return items.ToArray();
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="id"></param>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetItemsGroupedByTax(Guid id, DateTime from, DateTime to)
        {
            // Restricts rows to the item id and groups them by their SalesTax value, with Code and
            // Description set to its text form. Results are ordered by that text descending, so
            // the order follows characters rather than numbers: "7" comes before "10". Every group
            // has at least one row, so SalesTax always averages the parsed ItbmsTotal over
            // non-Return rows. For example, Normal rows with 0.7 and 1.4 give 1.05.
            var items = context.Context.Set<TransactionsItem>()
                .Where(item => item.DateAdded.Date >= from.Date &&
                    item.DateAdded.Date <= to.Date && item.ItemId == id)
                .GroupBy(item => item.SalesTax)
                .Select(g => new ItemsGrouping
                {
                    Code = $"{g.Key}",
                    Description = $"{g.Key}",
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.CostPrice),
                    AveragePrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.AveragePrice),
                    Payment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g
                        .Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    SalesTax = g.Count() >= 1 ? g.Where(s => s.Type != TransactionType.Return).Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString())) : 0,
                }).OrderByDescending(a => a.Description);

            return items.ToArray();
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="companies"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetGroupedByDateItems(DateTime from, DateTime to, IEnumerable<Guid> companies = null)
        {
            // Loads the Company rows that name each group, with "General Tax" for a null or
            // unknown CompanyId. As in GetItems, Complimentary totals count in both CashPayment
            // and CardPayment, while Payment takes only Normal and Recover rows. SalesTax and
            // TaxCost are the same average over all of the group's rows, returns included. For
            // example, ItbmsTotal values 0, 0 and 3 give 1 for both.
            var _companies = companies?.Count() > 0 ? 
                await context.Context.Set<Company>().Where(a => companies.Contains(a.Id)).ToListAsync() :                
                (await _companyservice.GetPageAsync(0, ushort.MaxValue)).Models;

            // A group is one item name, one GroupedDate and one company, and groups are ordered by
            // their latest sale, with the most recent LastSold first. The Include calls bring in User,
            // ApplicationUser and Terminal, none of which the projection reads.
            var items = context.Context.Set<TransactionsItem>()
                .Include(s => s.User)
                .Include(s => s.ApplicationUser)
                .Include(s => s.Terminal)
                .Where(item => item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Date)
                .GroupBy(item => new { item.Name, item.GroupedDate, Extra = item.CompanyId })
                .OrderByDescending(a => a.FirstOrDefault().DateAdded)
                .Select(g => new ItemsGrouping
                {
                    Date = g.Key.GroupedDate,                    
                    Description = g.Key.Name,
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.CostPrice),
                    AveragePrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.AveragePrice),                    
                    Payment = g                        
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g                        
                        .Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g                        
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    SalesTax = g.Count(g => Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString()))
                        : 0,
                    TaxCost = g.Count(g => Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString()))
                        : 0,
                    CompanyId = g.Key.Extra,
                    ContainsTax = g.Count(g => g.CompanyId.HasValue) >= 1,
                    Company = _companies.FirstOrDefault(a => a.Id == g.Key.Extra)?.Name ?? "General Tax",
                })
                .OrderByDescending(a => a.LastSold);

            // A second title equal to the one in groupTitles is built here, so the list given to
            // Evaluate holds two entries, both named "General Tax".
            var group = new TransactionItemsGroupTitle { Name = "General Tax", Values = new[] { "IVG", "IV5", "IV7", "IV16" }, IsDefaultValue = false, ColspanTitle = 6};
            // Append returns a new sequence and leaves the groupTitles field at its single entry
            // for later calls.
            var titles = groupTitles.Append(group).ToArray();            
            // Evaluate receives the titles and the rows ordered by LastSold, most recent first.
            return titles.ToList().Evaluate(items.ToArray());
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="companies"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetGroupedByUserItems(DateTime from, DateTime to, IEnumerable<Guid> companies = null)
        {
            // Loads the Company rows that name each group. Each result carries the fixed
            // Description "Per Cashier", and a cashier's sales are split by GroupedDate and
            // company as well, so one cashier gets a row for each date and company. CashPayment
            // includes Complimentary here, while Payment does not. SalesTax and TaxCost both
            // average ItbmsTotal over every row once any row has a nonzero tax.
            var _companies = companies?.Count() > 0 ? 
                await context.Context.Set<Company>().Where(a => companies.Contains(a.Id)).ToListAsync() :                 
                (await _companyservice.GetPageAsync(0, ushort.MaxValue)).Models;

            // The grouping key combines GroupedDate, CompanyId and the ids of the User,
            // ApplicationUser and Terminal. The Collaborator lookups then match those ids,
            // falling back from User email to
            // ApplicationUser email to Terminal name, and finally to "N/a". The lookups use
            // IgnoreQueryFilters, so rows that are otherwise filtered out can still supply the
            // name. Groups are ordered by latest DateAdded.
            var items = context.Context.Set<TransactionsItem>()
                .Include(s => s.User)
                .Include(s => s.ApplicationUser)
                .Include(s => s.Terminal)
                .Where(item => item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Date)
                .GroupBy(item => new { item.GroupedDate, UserId = (Guid?)item.User.Id, ApplicationUserId = (Guid?)item.ApplicationUser.Id, TerminalId = (Guid?)item.Terminal.Id, Extra = item.CompanyId })
                .OrderByDescending(a => a.FirstOrDefault().DateAdded)
                .Select(g => new ItemsGrouping
                {
                    Date = g.Key.GroupedDate,
                    Description = "Per Cashier",
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.CostPrice),
                    AveragePrice = g.Where(s => s.Type == TransactionType.Normal).Average(s => s.AveragePrice),
                    Payment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g
                        .Where(s => s.Type == TransactionType.Card || s.Type == TransactionType.Complimentary)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    SalesTax = g.Count(g =>
                        Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString()))
                        : 0,
                    TaxCost = g.Count(g =>
                        Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString()))
                        : 0,
                    CompanyId = (Guid?)g.Key.Extra,
                    ContainsTax = g.Count(g => g.CompanyId.HasValue) >= 1,
                    Company = _companies.FirstOrDefault(a => a.Id == g.Key.Extra)?.Name ?? "General Tax",
                    Collaborator = context.Context.Set<User>().AsNoTracking().IgnoreQueryFilters().FirstOrDefault(u => u.Id == g.Key.UserId)?.Email ??
                                    context.Context.Set<ApplicationUser>().AsNoTracking().IgnoreQueryFilters().FirstOrDefault(u => u.Id == g.Key.ApplicationUserId)?.Email ??
                                    context.Context.Set<Terminal>().AsNoTracking().IgnoreQueryFilters().FirstOrDefault(u => u.Id == g.Key.TerminalId)?.Name ?? "N/a"
                });

            // Unlike the date breakdown, these rows are returned directly and are not passed
            // through Evaluate.
            return items.ToArray();
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetGroupedByPaymentMethodItems(DateTime from, DateTime to)
        {
            // Groups every transaction in the range, across all items, by PaymentMethod, BankName
            // and BankReference, so two bank payments with different references form two rows.
            // Description is the method. A null-method group reports Count and Payment as 0 and
            // its averages as null, but it still sums its Adjust and Return totals. The cash, card
            // and bank columns use the same case-insensitive substring tests as
            // GetItemsGroupedByPaymentMethod, so a method named "Credit Bank" counts in both
            // CardPayment and BankPaymentTotal.
            var items = context.Context.Set<TransactionsItem>().Include(item => item.Terminal)
                .Where(item => item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Date)
                .GroupBy(item => new { item.PaymentMethod, item.BankName, item.BankReference })
                .OrderByDescending(a => a.FirstOrDefault().DateAdded)
                .Select(g => new ItemsGrouping
                {
                    Description = g.Key.PaymentMethod,
                    Count = g.Where(g => g.PaymentMethod != null).Sum(s => s.Quantity),
                    AverageCostPrice = g.Where(g => g.PaymentMethod != null).Average(s => s.CostPrice),
                    AveragePrice = g.Where(g => g.PaymentMethod != null).Average(s => s.AveragePrice),
                    Payment = g
                        .Where(g => g.PaymentMethod != null).Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(g => g.PaymentMethod != null && (g.PaymentMethod.ToLower().Contains("Cash".ToLower()) || g.PaymentMethod.ToLower().Contains("Efectivo".ToLower()) || g.PaymentMethod.ToLower().Contains("Complimentary".ToLower())))
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g
                        .Where(g => g.PaymentMethod != null && (g.PaymentMethod.ToLower().Contains("Debit".ToLower()) || g.PaymentMethod.ToLower().Contains("Credit".ToLower())))
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(g => g.PaymentMethod != null && g.PaymentMethod.ToLower().Contains("Bank".ToLower()))
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankName = g.Key.BankName,
                    BankReference = g.Key.BankReference
                });
            // No ordering follows the projection. The only ordering is on each group's first
            // DateAdded, applied before the projection.
            return items.ToArray();
        }
        #endregion

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetGroupedByDateItems(DateTime from, DateTime? to)
        {
            // The filter reads to.Value, so to must have a value. Return rows are dropped before
            // the rows are grouped by calendar day, so every sum and average covers non-return
            // rows only, and Payment also takes in Adjust totals. Returned comes from a separate
            // query over all Return rows on that day, with no other condition. CardPayment counts
            // Card rows only, so Complimentary totals are in Payment but in neither CashPayment
            // nor CardPayment. Description is MonthString of the month number, a space and the day
            // of the month. ContainsTax is true for every group.
            var items = context.Context.Set<TransactionsItem>()
                .Where(item => item.Type != TransactionType.Return && item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Value.Date)
                .GroupBy(item => item.DateAdded.Date)
                .Select(g => new ItemsGrouping
                {
                    Date = g.Key,
                    Description = $"{MonthString(g.Key.Month)} {g.Key.Day}",
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Average(s => s.CostPrice),
                    AveragePrice = g.Average(s => s.AveragePrice),
                    Payment = g.Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g.Where(s => s.Type == TransactionType.Card)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = context.Context.Set<TransactionsItem>()
                       .Where(s => s.Type == TransactionType.Return && s.DateAdded.Date == g.Key.Date)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    SalesTax = g.Count(g => Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString())) 
                        : 0,
                    TaxCost = g.Count(g => Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString()))
                        : 0,
                    CompanyId = g.FirstOrDefault().CompanyId,
                    ContainsTax = g.Count() >= 1,
                });
            // The day groups are returned without an explicit order.
            return items.ToArray();
        }


        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetGroupedByItems(DateTime from, DateTime? to)
        {
            // allCompanys is the Company set itself, and the projection queries it for each
            // group's company name.
            var allCompanys = context.Context.Set<Company>();
            // && binds tighter than ||, so a row passes when isSuperUser is true, allow is not
            // true and the date fits, or when the date fits and its CompanyId equals _companyId.
            // The filter reads to.Value, so to must have a value. Grouping is by Name alone, so
            // CompanyId, Company and Date come from the group's first row. A name sold under two
            // companies or on several days therefore shows only one of each.
            var items = context.Context.Set<TransactionsItem>()
                .Where(item =>isSuperUser && allow != true && item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Value.Date || item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Value.Date && item.CompanyId == _companyId)
                .GroupBy(item => item.Name)
                .Select(g => new ItemsGrouping
                {
                    CompanyId = g.FirstOrDefault().CompanyId,
                    Company = allCompanys.FirstOrDefault(x => x.Id == g.FirstOrDefault().CompanyId).Name,
                    Date = g.FirstOrDefault().DateAdded.Date,
                    Description = $"{g.Key}",
                    Count = g.Sum(s => s.Quantity),
                    AverageCostPrice = g.Average(s => s.CostPrice),
                    AveragePrice = g.Average(s => s.AveragePrice),
                    Payment = g.Sum(s => (System.Double?)s.Total) ?? 0,
                    Adjustments = g
                        .Where(s => s.Type == TransactionType.Adjust)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    LastSold = g.OrderByDescending(s => s.DateAdded).FirstOrDefault().DateAdded,
                    CashPayment = g
                        .Where(s => s.Type == TransactionType.Normal || s.Type == TransactionType.Recover)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    CardPayment = g.Where(s => s.Type == TransactionType.Card)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    BankPaymentTotal = g
                        .Where(s => s.Type == TransactionType.Bank)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    Returned = g
                        .Where(s => s.Type == TransactionType.Return)
                        .Sum(s => (System.Double?)s.Total) ?? 0,
                    SalesTax = g.Count(g => Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString()))
                        : 0,
                    TaxCost = g.Count(g => Math.Abs(NumberParser.Parse(g.ItbmsTotal?.ToString()).GetValueOrDefault(0) - 0) > 0) >= 1
                        ? g.Average(s => NumberParser.Parse(s.ItbmsTotal?.ToString()))
                        : 0,
                    ContainsTax = g.Count() >= 1,
                });
            // Return rows stay in these groups, so Count, Payment and both averages include them
            // alongside Returned.
            return items.ToArray();
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetGroupedByPaymentMethodReturnings()
        {
            // Both bounds are DateTime.Now, and only their date part is compared, so this covers
            // the current local day.
            return await GetGroupedByPaymentMethodReturnings(DateTime.Now, DateTime.Now);
        }

        /// <summary>
        /// Provides an array of grouped transactions items with profit calucations
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <returns></returns>
        public async Task<IEnumerable<ItemsGrouping>> GetGroupedByPaymentMethodReturnings(DateTime from, DateTime to)
        {
            // Keeps only Return rows within whole days from from to to, grouped by PaymentMethod,
            // BankName and BankReference. Description is the method and Payment the summed Total.
            // Rows are ordered by Payment, highest first, so totals 5, 12 and 8 come out as 12, 8,
            // 5.
            var transactionList = context.Context.Set<TransactionsItem>().Where(item => item.Type == TransactionType.Return)
                .Where(item => item.DateAdded.Date >= from.Date && item.DateAdded.Date <= to.Date)
                .GroupBy(item => new { item.PaymentMethod, item.BankName, item.BankReference })
                .Select(g => new ItemsGrouping
                {
                    Description = g.Key.PaymentMethod,
                    Payment = g.Sum(s => (System.Double?)s.Total) ?? 0,
                }).OrderByDescending(a => a.Payment);
            // Only Description and Payment are set on these ItemsGrouping rows.
            return transactionList.ToArray();
        }
    }
}
