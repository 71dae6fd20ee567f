/*
 * Sends a sales order to a fiscal API and returns the id of the registered sale. Items are
 * grouped, turned into request lines and posted through MEFiscalAPI.Sell, and the same response is
 * then passed on to print the fiscal invoice.
 */
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dralaza.Pos.Data;
using Dralaza.Pos.Framework.Helpers;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        public string MojaFirma(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            var time = DateTime.Now;
            // Items with the same product, subtotal and VAT amount become one line. Groups with a
            // non-negative first total sort ahead of negative ones, then by descending quantity.
            var groupedItems = items
                .GroupBy(g => (g.ProductId.ToString() + g.SubTotal.ToString() + g.VatAmount.ToString()))
                .OrderBy(g => g.FirstOrDefault().Total < 0).ThenByDescending(g => g.FirstOrDefault().Quantity)
                .ToList();
            // An empty list yields no groups, so this rejects the order before any request is
            // built.
            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Sales Order does not contain any products");
            }

            dynamic form = new
            {
                invoice_id = salesOrder.Id.ToString(),
                amount_total = groupedItems.Sum(it => it.Sum(k => k.Quantity) * it.First().PricePerUnit),
                payment_type = salesOrder.Payment.PaymentMethod == PaymentMethod.Cash ? "K" : "G",
                datetime = $"{time.Year}-{time.Month.ToString("D" + 2)}-{time.Day.ToString("D" + 2)} {time.Hour.ToString("D" + 2)}:{time.Minute.ToString("D" + 2)}:{time.Second.ToString("D" + 2)}",
                send_to_mail = false,
                send_to_whatsapp = (int?)null,
                whatsapp_number = (int?)null,
                items = groupedItems.Select(it => new
                {
                    name = it.FirstOrDefault().Product.Name,
                    total = it.Sum(k => k.Quantity),
                    price = it.First().VoucherValue != null ? it.First().PricePerUnit / (1 - it.First().VoucherValue.Value / 100) : it.First().PricePerUnit,
                    discount = it.First().VoucherValue != null ? it.First().VoucherValue.Value : 0,
                    total_vat = it.First().Vat != null ? it.FirstOrDefault().Product.Vat.Level : 0.0,
                }).ToArray()
            };
            var url = "https://mojafirma.me/api/v1";
            // A non-empty configured path replaces the default endpoint.
            if (configuration.FiscalPrinter != null && !String.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                url = configuration.FiscalPrinter.DynamicPath;
            // The employee's ApiCode is sent as the user card, so a blank value stops the sale
            // before anything is sent.
            if (string.IsNullOrWhiteSpace(salesOrder.Employee.ApiCode))
            {
                throw new Exception("Employee must have user_card");
            }
            dynamic response = MEFiscalAPI.Instance(_posConfig.writeLogs).Sell(url, salesOrder.Employee?.ApiCode, salesOrder.Employee?.ApiToken, form);
            PrintFiscalInvoiceMojaFirma(items, salesOrder, configuration, response);
            return response.id;
        }
    }
}
