/*
 * Turns the integration settings stored on sales order lines into outgoing HTTP calls and
 * printable records, and marks an order finalized. OuterServiceCall walks the order's lines twice.
 * The first pass handles lines whose integration JSON has type 1, putting order values into
 * configured URL, URI, body, print and QR templates. The second pass groups lines by Tag and
 * builds kitchen-display labels for type 2. Both passes append to one list that is returned to the
 * caller, while CloseOrderIfPaymentAlreadyExist sets an order's status to Finalized through the
 * shared Context and reports whether anything was saved.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Dralaza.Pos.Data.Helpers;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Z.EntityFramework.Plus;

namespace Dralaza.Pos.Data.Repositories
{
    public partial class SalesOrderRepository : GenericRepository<SalesOrder>, ISalesOrderRepository
    {
        /// <summary>
        /// Builds the print list for one order. Lines with null IntegrationData are skipped in both
        /// passes. Every other line's JSON must parse and must contain printOneByOneQuantity and
        /// printerName. Those are read with GetProperty before the type is checked, with no handler
        /// around them, so a missing property stops the whole method.
        /// </summary>
        private List<ServicePrintData> OuterServiceCall(SalesOrderFetchModel salesOrderObj)
        {
            List<ServicePrintData> kitchenOrderServiceData = new List<ServicePrintData>();

            // Running unit counter for seven-digit ids across the first pass. It grows by the
            // rounded-up quantity of every line with integration data, so after a line of quantity
            // 2 the next line's unit serials start at 3.
            var preSerial = 0;
            foreach (var salesOrderItemTypeOne in salesOrderObj.SalesOrderItems.Where(g => g.IntegrationData != null))
            {
                using (JsonDocument document = JsonDocument.Parse(salesOrderItemTypeOne.IntegrationData))
                {
                    string type;
                    try
                    {
                        // A missing type property, or a value that is not a 16-bit integer, throws
                        // here, and the catch treats the line as type 1.
                        type = document.RootElement.GetProperty("type").GetInt16().ToString();
                    }
                    catch
                    {
                        type = "1";
                    }
                    bool printOneByOneQuantity = document.RootElement.GetProperty("printOneByOneQuantity").GetBoolean();
                    string printerPort = document.RootElement.GetProperty("printerName").GetString();

                    // API calls and SERVICE printing happen only for lines resolved to type 1.
                    // Type 2 is handled in the second pass, and other values produce nothing here.
                    if (type == null || type != null && type.Equals("1"))
                    {
                        bool useAPI = document.RootElement.GetProperty("useAPI").GetBoolean();
                        // IdType decides what @id becomes: SEVENDIGITS generates a serial-based
                        // id, RANDOMUUID takes one of the pre-drawn GUIDs, and any other value
                        // keeps the line's SalesOrderItemId.
                        IdType idType = (IdType)document.RootElement.GetProperty("IdType").GetInt32();
                        JsonElement itemHeaders = document.RootElement.GetProperty("headerKeys");
                        JsonElement hKeys = document.RootElement.GetProperty("headerKeys");
                        bool sendOneByOneQuantityAPI = document.RootElement.GetProperty("sendOneByOneQuantityAPI").GetBoolean();
                        // Random ids are drawn once per item so the API call and the printed ticket share them.
                        var randomIds = Enumerable.Range(0, Math.Max(1, (int)Math.Ceiling(salesOrderItemTypeOne.Quantity) + 1)).Select(_ => Guid.NewGuid().ToString()).ToList();

                        List<Tuple<string, string>> list_headerkeys = new List<Tuple<string, string>>();
                        // headerKeys is expected to be an array of two-element [name, value]
                        // arrays; any other JSON kind yields no extra headers.
                        if (itemHeaders.ValueKind == JsonValueKind.Array)
                        {
                            foreach (var kitem in itemHeaders.EnumerateArray())
                            {
                                list_headerkeys.Add(new Tuple<string, string>(kitem[0].GetString(), kitem[1].GetString()));

                            }
                        }
                        // Index 0 of randomIds serves whole-line use and indices 1 upward serve
                        // single units. With Quantity 2.5 the list holds 4 GUIDs, and units i = 0,
                        // 1, 2 use indices 1, 2 and 3.
                        if (sendOneByOneQuantityAPI)
                        {
                            // The loop runs while i is below Quantity, so a fractional quantity
                            // adds one more unit: 2.5 gives three requests, each with @quantity
                            // set to 1.
                            for (int i = 0; i < salesOrderItemTypeOne.Quantity; i++)
                            {
                                var id = salesOrderItemTypeOne.SalesOrderItemId.ToString();
                                // Unit serials start at preSerial + 1, the same numbering the
                                // print pass uses for the same line.
                                if (idType == IdType.SEVENDIGITS)
                                    id = GeneralHelper.GenerateUniqueId(salesOrderObj.Number, (i + 1) + preSerial, salesOrderObj.Date, idType);
                                else if (idType == IdType.RANDOMUUID)
                                    id = randomIds[i + 1];

                                // Placeholders are replaced in the order @id, @quantity,
                                // @itemName, @price, @orderDate. The product name is
                                // percent-escaped for the URL and URI, JSON-escaped for the body
                                // and left raw in print text, and the date is formatted as
                                // yyyy-MM-dd HH:mm.
                                string url = document.RootElement.GetProperty("baseURL").GetString()
                                    .Replace("@id", id)
                                    .Replace("@quantity", "1")
                                    .Replace("@itemName", Uri.EscapeDataString(salesOrderItemTypeOne.ProductName))
                                    .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                    .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));

                                string uri = document.RootElement.GetProperty("URI").GetString()
                                    .Replace("@id", id)
                                    .Replace("@quantity", "1")
                                    .Replace("@itemName", Uri.EscapeDataString(salesOrderItemTypeOne.ProductName))
                                    .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                    .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));


                                string method = document.RootElement.GetProperty("HTTPMethod").GetString();

                                // ToString on the body element returns the text of a JSON string,
                                // or the raw JSON of an object or array, so the template may be
                                // stored either way.
                                string data1 = document.RootElement.GetProperty("body").ToString()
                                    .Replace("@id", id)
                                    .Replace("@quantity", "1")
                                    .Replace("@itemName", JsonEncodedText.Encode(salesOrderItemTypeOne.ProductName).ToString())
                                    .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                    .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));

                                bool set_contenttype_json = false;
                                bool content_type_ignore = true;
                                bool CloseConnection = false;

                                // The REST helper's return value is wrapped and discarded, so
                                // nothing from the response reaches the print list; the three
                                // flags above are passed through unchanged.
                                _ = Task.FromResult(RestAPI
                                    .Instance(_posConfig.writeLogs)
                                    .Result(url, uri, method, data1, list_headerkeys, set_contenttype_json, content_type_ignore, CloseConnection));
                            }
                        }
                        else
                        {
                            // Whole-line mode sends a single request carrying the full quantity. A
                            // seven-digit id here uses serial 0, and a random id uses
                            // randomIds[0].
                            var id = salesOrderItemTypeOne.SalesOrderItemId.ToString();
                            if (idType == IdType.SEVENDIGITS)
                                id = Helpers.GeneralHelper.GenerateUniqueId(salesOrderObj.Number, 0, salesOrderObj.Date, idType);
                            else if (idType == IdType.RANDOMUUID)
                                id = randomIds[0];

                            string url = document.RootElement.GetProperty("baseURL").GetString()
                                    .Replace("@id", id)
                                    .Replace("@quantity", salesOrderItemTypeOne.Quantity.ToString())
                                    .Replace("@itemName", Uri.EscapeDataString(salesOrderItemTypeOne.ProductName))
                                    .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                    .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));

                            string uri = document.RootElement.GetProperty("URI").GetString()
                                .Replace("@id", id)
                                .Replace("@quantity", salesOrderItemTypeOne.Quantity.ToString())
                                .Replace("@itemName", Uri.EscapeDataString(salesOrderItemTypeOne.ProductName))
                                .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));


                            string method = document.RootElement.GetProperty("HTTPMethod").GetString();

                            string data1 = document.RootElement.GetProperty("body").ToString()
                                .Replace("@id", id)
                                .Replace("@quantity", salesOrderItemTypeOne.Quantity.ToString())
                                .Replace("@itemName", JsonEncodedText.Encode(salesOrderItemTypeOne.ProductName).ToString())
                                .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));

                            bool set_contenttype_json = false;
                            bool content_type_ignore = true;
                            bool CloseConnection = false;

                            _ = Task.FromResult(RestAPI
                                    .Instance(_posConfig.writeLogs)
                                    .Result(url, uri, method, data1, list_headerkeys, set_contenttype_json, content_type_ignore, CloseConnection));
                        }


                        // Printing follows its own one-by-one flag, independent of how the API was
                        // called. Ids generated here match those sent to the API when both
                        // one-by-one flags agree.
                        if (printOneByOneQuantity)
                        {
                            for (int i = 0; i < salesOrderItemTypeOne.Quantity; i++)
                            {
                                // A failure while filling templates for one unit is caught so the
                                // loop goes on; that unit simply gets no print entry.
                                try
                                {
                                    var id = salesOrderItemTypeOne.SalesOrderItemId.ToString();
                                    if (idType == IdType.SEVENDIGITS)
                                        id = Helpers.GeneralHelper.GenerateUniqueId(salesOrderObj.Number, (i + 1) + preSerial, salesOrderObj.Date, idType);
                                    else if (idType == IdType.RANDOMUUID)
                                        id = randomIds[i + 1];

                                    // The printText and qrCodeText templates take the same
                                    // placeholders as the API templates, with the item name
                                    // inserted unescaped.
                                    string bodyStr = document.RootElement.GetProperty("printText").GetString()
                                        .Replace("@id", id)
                                        .Replace("@quantity", "1")
                                        .Replace("@itemName", salesOrderItemTypeOne.ProductName)
                                        .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                        .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));



                                    var qrCodeText = document.RootElement.GetProperty("qrCodeText").GetString()
                                       .Replace("@id", id)
                                       .Replace("@quantity", "1")
                                       .Replace("@itemName", salesOrderItemTypeOne.ProductName)
                                       .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                       .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));


                                    // One SERVICE entry per unit, each showing quantity 1 and its
                                    // own id.
                                    kitchenOrderServiceData.Add(new ServicePrintData()
                                    {
                                        Type = ServiceType.SERVICE,
                                        OrderDate = salesOrderObj.Date,
                                        PrinterPort = printerPort,
                                        PrintText = bodyStr,
                                        QRText = qrCodeText
                                    });
                                }
                                catch (Exception ex)
                                {

                                }
                            }
                        }
                        else
                        {
                            var id = salesOrderItemTypeOne.SalesOrderItemId.ToString();
                            if (idType == IdType.SEVENDIGITS)
                                id = Helpers.GeneralHelper.GenerateUniqueId(salesOrderObj.Number, 0, salesOrderObj.Date, idType);
                            else if (idType == IdType.RANDOMUUID)
                                id = randomIds[0];

                            string bodyStr = document.RootElement.GetProperty("printText").GetString()
                                .Replace("@id", id)
                                .Replace("@quantity", salesOrderItemTypeOne.Quantity.ToString())
                                .Replace("@itemName", salesOrderItemTypeOne.ProductName)
                                .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));



                            var qrCodeText = document.RootElement.GetProperty("qrCodeText").GetString()
                                .Replace("@id", id)
                                .Replace("@quantity", salesOrderItemTypeOne.Quantity.ToString())
                                .Replace("@itemName", salesOrderItemTypeOne.ProductName)
                                .Replace("@price", salesOrderItemTypeOne.PricePerUnit.ToString())
                                .Replace("@orderDate", salesOrderObj.Date.ToString("yyyy-MM-dd HH:mm"));


                            // Whole-line entry with the full quantity; Type is not assigned here,
                            // so it keeps ServicePrintData's default.
                            kitchenOrderServiceData.Add(new ServicePrintData()
                            {
                                OrderDate = salesOrderObj.Date,
                                PrinterPort = printerPort,
                                PrintText = bodyStr,
                                QRText = qrCodeText
                            });
                        }

                    }
                    // Applied outside the type check, so lines of any type consume serial numbers.
                    preSerial = preSerial + (int)Math.Ceiling(salesOrderItemTypeOne.Quantity);
                }
            }

            // Second pass: lines with integration data are grouped by Tag, and within a group they
            // keep their order in SalesOrderItems.
            foreach (var tagRow in salesOrderObj.SalesOrderItems.Where(g => g.IntegrationData != null).GroupBy(g => g.Tag).ToList())
            {
                // The label counter restarts for every tag group, so the "n of total" numbering
                // runs per tag.
                preSerial = 0;
                foreach (var salesOrderItem in tagRow)
                {

                    using (JsonDocument document = JsonDocument.Parse(salesOrderItem.IntegrationData))
                    {
                        string type;
                        try
                        {
                            // Same fallback as the first pass: an unreadable type counts as 1,
                            // which excludes the line here.
                            type = document.RootElement.GetProperty("type").GetInt16().ToString();
                        }
                        catch
                        {
                            type = "1";
                        }

                        if (type != null && type.Equals("2"))
                        {
                            bool printOneByOneQuantity = document.RootElement.GetProperty("printOneByOneQuantity").GetBoolean();
                            string printerPort = document.RootElement.GetProperty("printerName").GetString();
                            // A null DeliveryType on the order is cast from 0.
                            DeliveryType dType = (DeliveryType)(salesOrderObj.DeliveryType.HasValue ? salesOrderObj.DeliveryType.Value : 0);

                            // The label prefix is D for delivery, T for takeaway and A for any
                            // other delivery type, and the order number follows it.
                            var type1 = "A";
                            if (dType == DeliveryType.DELIVERY)
                                type1 = "D";
                            else if (dType == DeliveryType.TAKEAWAY)
                                type1 = "T";



                            // The label total adds the rounded-up quantities of non-combo lines
                            // with the same Tag and an identical IntegrationData string. Two such
                            // lines of quantity 2 and 1 give 3, and their labels read 1 of 3, 2 of
                            // 3 and 3 of 3, because preSerial carries on from line to line within
                            // the group. Combo lines still get labels but are left out of the
                            // total.
                            var sum1 = salesOrderObj.SalesOrderItems.Where(g => !g.IsComboItem.GetValueOrDefault() &&
                            g.Tag == salesOrderItem.Tag &&
                            g.IntegrationData == salesOrderItem.IntegrationData).Sum(g => Math.Ceiling(g.Quantity));


                            if (printOneByOneQuantity)
                            {
                                // This loop runs while i does not exceed Quantity, so 2.5 produces
                                // two labels, whereas the first pass makes three units from the
                                // same quantity.
                                for (int i = 1; i <= salesOrderItem.Quantity; i++)
                                {
                                    preSerial++;
                                    // The QR path uses the first six characters of the line id's
                                    // text form plus the running counter.
                                    var bodyText = string.Join("",
                                  salesOrderItem.SalesOrderItemId.ToString().Take(6));
                                    // Label text is the prefix with the order number, then the
                                    // counter "of" the total, then the product name, separated by
                                    // semicolons.
                                    kitchenOrderServiceData.Add(new ServicePrintData()
                                    {
                                        Type = ServiceType.KDS,
                                        OrderDate = salesOrderObj.Date,
                                        PrinterPort = printerPort,
                                        PrintText = $"{type1}{salesOrderObj.Number};{preSerial} of {sum1};{salesOrderItem.ProductName}",
                                        DeliveryType = dType,
                                        QRText = $"qr.example/p/{bodyText}/{preSerial}"
                                    });
                                }
                            }
                            else
                            {

                                // In whole-line mode the counter is not advanced. The QR suffix is
                                // the group's current count, which is 0 when no earlier line in
                                // the tag group printed one-by-one labels.
                                var bodyText = string.Join("",
                                    salesOrderItem.SalesOrderItemId.ToString().Take(6));
                                kitchenOrderServiceData.Add(new ServicePrintData()
                                {
                                    Type = ServiceType.KDS,
                                    OrderDate = salesOrderObj.Date,
                                    PrinterPort = printerPort,
                                    PrintText = $"{type1}{salesOrderObj.Number};{salesOrderItem.Quantity};{salesOrderItem.ProductName}",
                                    DeliveryType = dType,
                                    QRText = $"qr.example/p/{bodyText}/{preSerial}"
                                });
                            }
                        }
                    }
                }
            }

            // Entries come in the order they were built: all first-pass entries, then KDS labels
            // tag group by tag group.
            return kitchenOrderServiceData;
        }

        /// <summary>
        /// Marks the order with the given Id as Finalized and saves at once through the shared
        /// Context.
        /// </summary>
        private bool CloseOrderIfPaymentAlreadyExist(Guid Id)
        {
            bool transactionOK = false;
            try
            {
                // If no order has this Id, the next line throws and the catch returns false.
                var objOA = Context.SalesOrders.FirstOrDefault(g => g.Id == Id);

                objOA.Status = DocumentStatus.Finalized;
                Context.SalesOrders.Update(objOA);
                // True only when SaveChanges reports at least one written row.
                transactionOK = Context.SaveChanges() > 0;
            }
            catch
            {
                // Any failure in the lookup, update or save is reported as false rather than
                // thrown.
                transactionOK = false;
            }

            return transactionOK;
        }
    }

}
