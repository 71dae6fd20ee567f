/*
 * Prints a fiscal receipt for a delivery sales order by sending a series of GET commands to a
 * fiscal printer's HTTP endpoint. Items are grouped and each group with a positive price becomes
 * one sale line. The calls must run in this order: configure the port, try to close any leftover
 * receipt, open a new receipt, sell the lines, then print a staff/order text line and close the
 * receipt with cash payment. The last two steps run only if at least one line was sold.
 */
using System.Net.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using Tiny.RestClient;
using System.Globalization;

#pragma warning disable 1591

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        public async Task MakeFiscalReceiptForDeliveryPeople(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            // Items are grouped by the concatenated text of ProductId, SubTotal and VatAmount.
            // Sorting on a bool puts groups with a non-negative total first, then groups with
            // larger first-item quantities. An empty list gives no groups and is rejected just
            // below.
            var groupedItems = items.GroupBy(g => new { Key = g.ProductId.ToString() + g.SubTotal.ToString() + g.VatAmount.ToString() }).OrderBy(o => o.FirstOrDefault().Total < 0).ThenByDescending(g => g.FirstOrDefault().Quantity).ToList();
            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Sales Order does not contain any products");

            }

            // This default base address is used when there is no FiscalPrinter or its DynamicPath
            // is empty.
            var dynamicPath = "http://localhost:4444";
            // If no port is configured, the settings command is sent with an empty "com=" value.
            var port = "";
            if (configuration.FiscalPrinter != null)
            {
                if (!string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                {
                    dynamicPath = configuration.FiscalPrinter.DynamicPath;
                }

                if (!string.IsNullOrEmpty(configuration.FiscalPrinter.Port))
                {
                    try
                    {
                        port = configuration.FiscalPrinter.Port;
                    }
                    catch (Exception e)
                    {
                        
                    }
                }
            }

            var client = new TinyRestClient(new HttpClient(), dynamicPath);
            // The Settings command selects the COM port at 115200 baud with tcp=0, before any
            // receipt command is sent.
            var request = client.NewRequest(HttpMethod.Get, $"Settings(tcp=0,com={port},baud=115200)");

            var responseAtoll = (await request.ExecuteAsHttpResponseMessageAsync()) as System.Net.Http.HttpResponseMessage;
            System.Net.Http.HttpResponseMessage responseCloseOpenedReceipt;
            // Any failure while closing a receipt left open by an earlier run is ignored, so the
            // new receipt is still opened.
            try
            {
                request = client.NewRequest(HttpMethod.Get, "CashPayCloseReceipt()");
                responseCloseOpenedReceipt = (await request.ExecuteAsHttpResponseMessageAsync()) as System.Net.Http.HttpResponseMessage;
            }
            catch (Exception e)
            {
            }

            var request2 = client.NewRequest(HttpMethod.Get, "OpenReceipt(OperNum=1,OperPass=0)");
            var responseOpenReceipt = (await request2.ExecuteAsHttpResponseMessageAsync()) as System.Net.Http.HttpResponseMessage;

            var fiscalizatedArticles = false;

            foreach (var salesOrderItem in groupedItems)
            {
                var product = salesOrderItem.FirstOrDefault().Product;
                // The flag is true for a unit price below 1 with more than three digits once
                // separators are removed. For example, 0.125 gives "0125", which is four digits.
                var hasManyProductsSameOne = salesOrderItem.First().PricePerUnit < 1 && salesOrderItem.First().PricePerUnit.ToString().Replace(".", "").Replace(",", "").Length > 3;
                // When the flag is true, the whole group is sold as one line: 0.125 × 8 units
                // gives a price of 1.000 and a quantity of 1.
                var pricePerItem = hasManyProductsSameOne ? (salesOrderItem.First().PricePerUnit * salesOrderItem.Sum(k => k.Quantity)) : salesOrderItem.First().PricePerUnit;
                var quantity = hasManyProductsSameOne ? 1 : salesOrderItem.Sum(k => k.Quantity);
                var productName = product.Code + ((salesOrderItem.First().Quantity * salesOrderItem.First().PricePerUnit).ToString()).Replace(",", "").Replace(".", "") + GetTaxCode(salesOrderItem.First().Vat != null ? salesOrderItem.First().Vat.Level : 0, "fp15") + (hasManyProductsSameOne ? pricePerItem.ToString().Replace(",", "").Replace(".", "") : "");
                // Collapsed lines add the total quantity and unit name to the product name. Other
                // lines get only a trailing space.
                var plu = product.Name + " " + (hasManyProductsSameOne ? salesOrderItem.Sum(k => k.Quantity) + " " + product.Unit?.Name : "");

                // Groups with a zero or negative price, such as discounts, are not sent. The flag
                // records whether any sale line reached the printer.
                if (pricePerItem > 0)
                {
                    fiscalizatedArticles = true;
                    // Price and quantity use the invariant culture so the decimal separator is
                    // always a dot. A missing Vat uses level 0 for the tax class.
                    var url = $"SellPLUWithSpecifiedVat(NamePLU={ plu },OptionVATClass={GetTaxCode(salesOrderItem.First().Vat != null ? salesOrderItem.First().Vat.Level : 0, "fp15")},Price={pricePerItem.ToString(CultureInfo.InvariantCulture)},Quantity={quantity.ToString(CultureInfo.InvariantCulture)})";

                    var request5 = client.NewRequest(HttpMethod.Get, url);
                    var responseOpenReceipt2 = (await request5.ExecuteAsHttpResponseMessageAsync()) as System.Net.Http.HttpResponseMessage;
                }
            }

            // With no sold lines, no text is printed and this method does not close the receipt.
            if (fiscalizatedArticles)
            {
                var text = "";
                // The order number is added only when FiscalOrderNumber is set. The table number
                // is added only when DirectOrder is off.
                if (configuration.FiscalOrderNumber)
                {
                    if (!configuration.DirectOrder)
                    {
                        // A null Employee or Table makes that part of the text empty.
                        text = $"{text}Kamarieri: {salesOrder.Employee?.Name.ToUpper()} - Tav: {salesOrder.Table?.Number}";
                    }
                    else
                    {
                        text = $"{text}Kamarieri: {salesOrder.Employee?.Name.ToUpper()}";
                    }

                    text = $"{text} - Porosia: {salesOrder.Number}";
                }
                else
                {
                    if (!configuration.DirectOrder)
                    {
                        text = $"{text}Kamarieri: {salesOrder.Employee?.Name.ToUpper()} - Tav: {salesOrder.Table?.Number}";
                    }
                    else
                    {
                        text = $"{text}Kamarieri: {salesOrder.Employee?.Name.ToUpper()}";
                    }
                }

                var url2 = $"PrintText(Text={text})";
                var request4 = client.NewRequest(HttpMethod.Get, url2);
                var responseOpenReceipt2 = (await request4.ExecuteAsHttpResponseMessageAsync()) as System.Net.Http.HttpResponseMessage;

                // The receipt is closed with cash payment only after the text line is printed.
                var request3 = client.NewRequest(HttpMethod.Get, "CashPayCloseReceipt()");
                var responseClose =
                    (await request3.ExecuteAsHttpResponseMessageAsync()) as System.Net.Http.HttpResponseMessage;
            }
        }
    }
}
