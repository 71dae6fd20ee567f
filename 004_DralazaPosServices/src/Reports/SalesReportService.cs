/*
 * Builds sales reports from sales orders dated within a range, turning each order into a report
 * row with its employee, table, payment-dependent money totals and its non-combo product lines.
 * Both Generate overloads read orders, payments and order items through the three repositories.
 * The first drops cancelled, draft and paid orders, can narrow by table and delivery type, and
 * runs one payment query and one item query per order. The second drops only cancelled and draft
 * orders, loads all payments and items for the matched orders up front and matches them in memory,
 * adding category parent and unit fields to each product.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;

namespace Dralaza.Pos.Services.Reports;

public class SalesReportService : ISalesReportService
{
    private readonly ISalesOrderRepository _salesOrderRepository;
    private readonly ISalesOrderItemRepository _salesOrderItemRepository;
    private readonly IPaymentRepository _paymentRepository;

    public SalesReportService(ISalesOrderRepository salesOrderRepository, ISalesOrderItemRepository salesOrderItemRepository, IPaymentRepository paymentRepository)
    {
        _salesOrderRepository = salesOrderRepository;
        _salesOrderItemRepository = salesOrderItemRepository;
        _paymentRepository = paymentRepository;
    }

    /// <summary>
    /// The date range is inclusive at both ends; a tableId of Guid.Empty and a null deliveryType
    /// each mean no filter on that field.
    /// </summary>
    public SalesReport Generate(DateTime fromDate, DateTime toDate, Guid tableId, DeliveryType? deliveryType)
    {
        var report = new SalesReport();
        report.Items = new List<SalesReportItem>();

        // The query is not run until ToList below, so the optional Where clauses compose into a
        // single database query.
        var sales = _salesOrderRepository.Search()
            .Include(b => b.Employee)
            .Include(e => e.Table)
            .Where(e => e.Date >= fromDate && e.Date <= toDate && e.Status != DocumentStatus.Cancelled && e.Status != DocumentStatus.Draft && e.Status != DocumentStatus.Paid);

        if (tableId != Guid.Empty)
        {
            sales = sales.Where(e => e.TableId == tableId);
        }

        if (deliveryType != null)
        {
            sales = sales.Where(e => e.DeliveryType == deliveryType);
        }

        foreach (var sale in sales.ToList())
        {
            // Takes the first payment for this order that is not an Account payment. When none
            // exists, SubTotal, VatAmount and Total are reported as 0 and Payment as null; for
            // example, an order with a total of 50 settled only on account shows Total 0.
            var payment = _paymentRepository.Search().FirstOrDefault(e => e.DocumentId == sale.Id && e.PaymentMethod != PaymentMethod.Account);
            // A missing employee gives Guid.Empty and an empty name, a missing table gives number
            // 0, and LastUpdated falls back to the order date.
            var item = new SalesReportItem
            {
                Id = sale.Id,
                Date = sale.Date.Value,
                Number = sale.Number,
                Code = sale.Code,
                Description = sale.Description,
                Products = new List<SalesReportItemProduct>(),
                EmployeeId = sale.Employee != null ? sale.Employee.Id : Guid.Empty,
                EmployeeName = sale.Employee != null ? sale.Employee.Name : "",
                SubTotal = payment != null ? sale.SubTotal.GetValueOrDefault() : 0,
                VatAmount = payment != null ? sale.VatAmount.GetValueOrDefault() : 0,
                Table = sale is { Table: not null } ? sale.Table.Number : 0,
                Total = payment != null ? sale.Total : 0,
                Payment = payment?.PaymentMethod,
                DeliveryType = sale.DeliveryType,
                LastUpdated = sale.LastUpdated.HasValue ? sale.LastUpdated.Value : sale.Date.Value
            };
            // Combo component lines are left out; each remaining line's Total is Quantity times
            // PricePerUnit, e.g. 3 × 2.50 = 7.50.
            var products = _salesOrderItemRepository.Search().Include(p => p.Product).Include(c => c.Product.Category).Where(e => e.SalesOrderId == sale.Id && !e.IsComboItem);
            foreach (var product in products)
            {
                item.Products.Add(new SalesReportItemProduct
                {
                    Id = product.Product.Id,
                    ProductName = product.Product.Name,
                    CategoryId = product.Product.Category.Id,
                    CategoryName = product.Product.Category.Name,
                    Quantity = product.Quantity,
                    Total = product.Quantity * product.PricePerUnit,
                });
            }
            report.Items.Add(item);
        }
        return report;
    }
    /// <summary>
    /// Unlike the filtered overload, paid orders are included here, and there is no table or
    /// delivery-type filter.
    /// </summary>
    public SalesReport Generate(DateTime fromDate, DateTime toDate)
    {
        var report = new SalesReport
        {
            Items = new List<SalesReportItem>()
        };

        var sales = _salesOrderRepository.Search()
            .Include(e => e.Table)
            .Include(b => b.Employee)
            .Where(e => e.Date >= fromDate && e.Date <= toDate && e.Status != DocumentStatus.Cancelled && e.Status != DocumentStatus.Draft)
            .ToList ();

        // Ids are kept as nullable Guids for the Contains filters below, which EF Core turns into
        // a set-membership condition, so payments and items each come back in one query rather
        // than one per order.
        var list = sales.Select(g => (Guid?)g.Id).ToList ();
        // One unit id is generated per call and shared by every product line in this report, so it
        // differs from one report to the next.
        var unitGuid = Guid.NewGuid();
        var generalUnit = "Copø";
        var payments = _paymentRepository.Search().Where(e =>list.Contains(e.DocumentId) && e.PaymentMethod != PaymentMethod.Account).ToList();
        var allProducts = _salesOrderItemRepository.Search()
            .Include(p => p.Product)
            .Include(c => c.Product.Category)
            .Include(p => p.Product.Category.Parent)
            .Where(e => list.Contains(e.SalesOrderId) && !e.IsComboItem).ToList();

        sales.ForEach(sale =>
        {
            // Picks in memory the first loaded non-Account payment for the order, with the same
            // zeroing of money fields as the other overload when none is found.
            var payment = payments.FirstOrDefault(k => k.DocumentId == sale.Id);
            var item = new SalesReportItem
            {
                Id = sale.Id,
                Date = sale.Date.Value,
                Number = sale.Number,
                Code = sale.Code,
                Description = sale.Description,
                EmployeeId = sale.Employee != null ? sale.Employee.Id : Guid.Empty,
                EmployeeName = sale.Employee != null ? sale.Employee.Name : "",
                SubTotal = payment != null ? sale.SubTotal.GetValueOrDefault() : 0,
                VatAmount = payment != null ? sale.VatAmount.GetValueOrDefault() : 0,
                Table = sale is { Table: not null } ? sale.Table.Number : 0,
                Total = payment != null ? sale.Total : 0,
                Payment = payment?.PaymentMethod,
                DeliveryType = sale.DeliveryType,
                LastUpdated = sale.LastUpdated.HasValue ? sale.LastUpdated.Value : sale.Date.Value,
                Products = allProducts.Where(e => e.SalesOrderId == sale.Id).ToList().Select(product => new SalesReportItemProduct
                {
                    Id = product.Product.Id,
                    ProductName = product.Product.Name,
                    CategoryId = product.Product.Category.Id,
                    CategoryName = product.Product.Category.Name,
                    CategoryParentId = product.Product.Category.Parent?.Id,
                    CategoryParentName = product.Product.Category.Parent?.Name,
                    Quantity = product.Quantity,
                    UnitId = unitGuid,
                    UnitName = generalUnit,
                    Total = product.Quantity * product.PricePerUnit,
                }).ToList()
            };
            report.Items.Add(item);
        });
        return report;
    }
}
