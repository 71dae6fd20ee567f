using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories;

/// <summary>
/// Audit records use only the inherited generic operations.
/// </summary>
public class AuditRepository : GenericRepository<Audit>, IAuditRepository
{
    public AuditRepository(PosDbContext context)
        : base(context)
    {
    }

    /// <summary>
    /// The order lines deleted between the two dates, oldest first, with the order's number, date
    /// and waiter, the product, quantity and price, and who deleted the line and when.
    /// </summary>
    public List<object> AuditDeletedRecords(DateTime startDate, DateTime endDate)
    {
        return (from audit in Context.DocumentAudits
                where audit.DeletedDate >= startDate && audit.DeletedDate <= endDate
                join product in Context.Products on audit.ProductId equals product.Id into products
                from product in products.DefaultIfEmpty()
                join orderEmployee in Context.Employees on audit.DocumentEmployeeId equals (Guid?)orderEmployee.Id into orderEmployees
                from orderEmployee in orderEmployees.DefaultIfEmpty()
                join editEmployee in Context.Employees on audit.DocumentEditEmployeeID equals editEmployee.Id into editEmployees
                from editEmployee in editEmployees.DefaultIfEmpty()
                orderby audit.DeletedDate
                select new
                {
                    audit.Nr,
                    orderEmployee = orderEmployee.Name,
                    audit.OrderDate,
                    Product = product.Name,
                    audit.Quantity,
                    audit.Price,
                    orderEditEmployee = editEmployee.Name,
                    audit.DeletedDate
                }).AsEnumerable().Cast<object>().ToList();
    }

    /// <summary>
    /// The record kept of a deleted order line: the order's number, date and waiter, the product,
    /// quantity and price, who deleted the line and when.
    /// </summary>
    internal static DocumentAudit DeletedLine(SalesOrderItem item, SalesOrder order, Guid deletedByEmployeeId) => new DocumentAudit
    {
        Id = Guid.NewGuid(),
        DocumentId = item.DocumentId,
        Nr = order?.Number,
        DocumentEmployeeId = order?.EmployeeId,
        DocumentEditEmployeeID = deletedByEmployeeId,
        ProductId = item.ProductId,
        Quantity = item.Quantity,
        Price = item.PricePerUnit,
        OrderDate = order?.Date,
        DeletedDate = DateTime.Now
    };
}
