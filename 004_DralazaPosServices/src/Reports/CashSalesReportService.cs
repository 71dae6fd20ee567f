/*
 * Builds a cash sales report from payments in a date range, one report item per payment with its
 * sales order lines. It narrows a single payment query by date and status, then by employee and by
 * a numeric payment method code, and runs it once. For each payment it puts the amount in the
 * column for that payment's method. It then loads the payment's non-combo order lines as product
 * rows, running one extra query per payment.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using Dralaza.Pos.Services.Contracts.Reports;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Services.Reports
{
    public class CashSalesReportService : ICashSalesReportService
    {
        private readonly IPaymentRepository _paymentRepository;
        private readonly ISalesOrderItemRepository _salesOrderItemRepository;

        public CashSalesReportService(IPaymentRepository paymentRepository, ISalesOrderItemRepository salesOrderItemRepository)
        {
            _paymentRepository = paymentRepository;
            _salesOrderItemRepository = salesOrderItemRepository;
        }

        /// <summary>
        /// Both dates are inclusive. Guid.Empty for employeeId means all employees. Codes 1 to 6
        /// each add one filter, and any other value (such as 0) leaves the method unfiltered.
        /// </summary>
        public CashSalesReport Generate(DateTime fromDate, DateTime toDate, Guid employeeId, int paymentMethod)
        {

            var report = new CashSalesReport
            {
                Items = new List<CashSalesReportItem>()
            };
            // The includes are needed because the loop reads Document.Code, Employee.Name,
            // Table.Number and Bank.Code. The status filter drops cancelled and draft payments,
            // and also payments whose document is cancelled.
            var query = _paymentRepository.Search().Include(e => e.Document).Include(e => e.Employee).Include(e => e.Table).Include(e => e.Bank)
                                    .Where(e => e.Date >= fromDate && e.Date <= toDate).Where(e => e.Status != DocumentStatus.Cancelled && e.Status != DocumentStatus.Draft && e.Document.Status != DocumentStatus.Cancelled);

            if (employeeId != Guid.Empty)
            {
                query = query.Where(e => e.EmployeeId == employeeId);
            }

            if (paymentMethod == 1)
            {
                query = query.Where(e => e.PaymentMethod == PaymentMethod.CashFiscal);
            }
            else if(paymentMethod==2)
            {
                query = query.Where(e => e.PaymentMethod == PaymentMethod.Cash);
            }
            else if (paymentMethod == 3)
            {
                query = query.Where(e => e.PaymentMethod == PaymentMethod.Card);
            }
            else if(paymentMethod==4)
            {
                query = query.Where(e => e.PaymentMethod == PaymentMethod.Free);
            }
            else if(paymentMethod==5)
            {
                query = query.Where(e => e.PaymentMethod == PaymentMethod.CashInvoice);
            }
            else if(paymentMethod==6)
            {
                // Code 6 filters on the RegularInvoice flag rather than a method, so the payments
                // it keeps may have any method.
                query = query.Where(e => e.RegularInvoice == true);
            }

            // ToList runs the combined query once, so the loop iterates over in-memory payments.
            foreach (var payment in query.ToList())
            {
                // Payments without a table get table number 0. Total starts at 0 and is filled by
                // the switch below.
                var reportItem = new CashSalesReportItem()
                {
                    Id = payment.Id,
                    Date = payment.Date.Value,
                    Number = payment.Number,
                    Code = payment.Document.Code,
                    Products = new List<SalesReportItemProduct>(),
                    Employee = payment.Employee.Name,
                    Table = payment.Table != null? payment.Table.Number:0,
                    PaymentType = payment.PaymentType,
                    Total = 0,
                };

                // Each handled method sets Total and exactly one method column. CardInvoice has no
                // filter code, so it only shows up when the method is unfiltered or under code 6.
                switch (payment.PaymentMethod)
                {
                    case PaymentMethod.Card:
                        {
                            reportItem.Total = payment.Total;
                            reportItem.ByCard = payment.Total;
                            reportItem.Bank = payment.Bank != null ? payment.Bank.Code : "";
                            break;
                        }
                    case PaymentMethod.Cash:
                        {
                            reportItem.Total = payment.Total;
                            reportItem.CashFinish = payment.Total;
                            break;
                        }
                    case PaymentMethod.CashFiscal:
                        {
                            reportItem.Total = payment.Total;
                            reportItem.CashFiscal = payment.Total;
                            break;
                        }
                    case PaymentMethod.CardInvoice:
                        {
                            reportItem.Total = payment.Total;
                            reportItem.BankInvoice = payment.Total;
                            break;
                        }
                    case PaymentMethod.CashInvoice:
                        {
                            reportItem.Total = payment.Total;
                            reportItem.FiscalInvoice = payment.Total;
                            break;
                        }
                    // Free sets only the Free column, so Total stays 0 and free payments add
                    // nothing to the report's totals.
                    case PaymentMethod.Free:
                        {
                            reportItem.Free = payment.Total;
                            break;
                        }
                    // Unlisted methods keep Total 0 and fill no column.
                    default:
                        break;
                }
                // Order lines are matched by payment.DocumentId against SalesOrderId. Combo
                // component lines are excluded.
                var items = _salesOrderItemRepository.Search().Include(p => p.Product).ThenInclude(c => c.Category).Where(e => e.SalesOrderId == payment.DocumentId && e.IsComboItem==false).ToList();
                foreach (var item in items)
                {
                    // Each product row's Total is quantity times unit price, for example 3 × 2.50
                    // = 7.50, and is not reconciled with the payment's Total.
                    reportItem.Products.Add(new SalesReportItemProduct
                    {
                        Id = item.Product.Id,
                        ProductName = item.Product.Name,
                        CategoryId = item.Product.Category.Id,
                        CategoryName = item.Product.Category.Name,
                        Quantity = item.Quantity,
                        Total = item.Quantity * item.PricePerUnit
                    });
                }

                report.Items.Add(reportItem);
            }
            return report;
        }
    }
}
