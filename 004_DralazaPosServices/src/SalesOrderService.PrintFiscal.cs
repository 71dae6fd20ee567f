/*
 * Turns a sales order's items into a fiscal printer input file and, unless the environment opts
 * out, sends the same lines as a coupon to the fiscalization service. Items are merged into
 * groups, and each group with a positive price becomes one file line and one coupon item. Footer
 * lines depend on the configuration, and an optional companion copy file may follow. The service
 * response is returned, or "{}" when no file was written, reporting was skipped or sending failed.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Services.Contracts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Dralaza.Pos.Fiscalization;
using Dralaza.Pos.Fiscalization.Helpers;
using Dralaza.Pos.Fiscalization.Services;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        public async Task<string> PrintFiscalAsync(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration)
        {
            // Items merge only when product id, subtotal and VAT amount all match, because the key
            // concatenates them. Groups with a non-negative first total come first (false sorts
            // before true), then larger quantities.
            var group = items.GroupBy(g => new { name = g.ProductId + "" + g.SubTotal + "" + g.VatAmount }).OrderBy(g => g.FirstOrDefault().Total < 0).ThenByDescending(g => g.FirstOrDefault().Quantity).ToList();

            if (!items.Any())
            {
                throw new DralazaPosBadRequestException("Sales Order does not contain any products");
            }

            var json = "{}";

            // The file name is appended straight to this path, so a configured path must end with
            // its separator.
            var path = "C:\\Temp\\";
            if (configuration.FiscalPrinter != null && !string.IsNullOrEmpty(configuration.FiscalPrinter.DynamicPath))
                path = configuration.FiscalPrinter.DynamicPath;

            var repeated = new Google.Protobuf.Collections.RepeatedField<CouponItem>();
            // The writer opens only when the first positive-priced line appears, so an order
            // without one writes no file and sends nothing.
            StreamWriter? sw = null;
            for (int i = 0; i < group.Count; i++)
            {
                var product = group[i].FirstOrDefault().Product;
                // This catches small unit prices with many digits: 0.125 gives "0125", length 4,
                // so it is true; 0.5 gives "05", so it is false. When true, the line prints one
                // unit priced at unit price times total quantity, for example 0.125 × 8 = 1.000,
                // and the name shows that quantity.
                var isLessThan = group[i].First().PricePerUnit < 1 && group[i].First().PricePerUnit.ToString().Replace(".", "").Replace(",", "").Length > 3;
                var price = isLessThan ? group[i].First().PricePerUnit * group[i].Sum(k => k.Quantity) : group[i].First().PricePerUnit;
                var quantity = isLessThan ? 1 : group[i].Sum(k => k.Quantity);
                var taxCode = GetTaxCode(group[i].First().Vat?.Level ?? 0, "fp550h");

                // The code is the product code, or a number derived from its id, then "00", the
                // price with separators removed (2.50 becomes "250"), "00" and the tax code.
                var menuItemCoupon =
                    $"{(string.IsNullOrWhiteSpace(product.Code) ? ConvertGuidToUniqueNumber(product.Id) : product.Code)}00{(price).ToString().Replace(",", "").Replace(".", "")}00{taxCode}";

                var namePerUnit =
                    $"{product.Name} {(isLessThan ? $"{group[i].Sum(k => k.Quantity).ToString()} {product.Unit?.Name}" : "")}";

                // Lines priced zero or less are left out of both the file and the coupon. They
                // keep their index, so later line numbers skip.
                if (price > 0)
                {
                    if (sw == null)
                        sw = new StreamWriter($"{path}{DateTime.Now.Year}{DateTime.Now.Month}{DateTime.Now.Day}{DateTime.Now.Second}{DateTime.Now.Millisecond}_{salesOrder.Code}.INP");

                    sw.WriteLine($"S,{i + 1},______,_,__;{namePerUnit};{(price).ToString()};{(quantity).ToString()};1;1;{GetTaxCode(group[i].First().Vat?.Level ?? 0, "fp550h")};0;{menuItemCoupon};");
                    repeated.Add(new CouponItem()
                    {
                        Name = namePerUnit,
                        Price = Helper.ToInt((price)),
                        Unit = "Copë",
                        Quantity = (float)quantity,
                        TaxRate = GetTaxCode(group[i].First().Vat?.Level ?? 0, "dralaza"),
                        Total = Helper.ToInt(price * quantity),
                        Type = "TT"
                    });
                }

            }

            if (sw != null)
            {
                if (configuration.FiscalOrderNumber)
                {


                    if (!configuration.DirectOrder)
                    {
                        sw.WriteLine($"Q,1,______,_,__; 1; {salesOrder.Employee?.Name.ToUpper()} - Tav. {GetDeliveryType(salesOrder.DeliveryType)} {salesOrder.Table?.Number}");
                    }
                    else
                    {
                        sw.WriteLine($"Q,1,______,_,__; 1; {salesOrder.Employee?.Name.ToUpper()}");
                    }

                    sw.WriteLine($"Q,1,______,_,__; 2; NR.POROSISE {salesOrder.Number}");
                }
                else
                {
                    sw.WriteLine($"Q,1,______,_,__; 1; {salesOrder.Employee?.Name.ToUpper()} - {GetDeliveryType(salesOrder.DeliveryType)}");
                    sw.WriteLine($"Q,1,______,_,__; 2; Ju Faleminderit!");
                }


                // The closing record is written last, and the file is closed before the copy file
                // and sending.
                sw.WriteLine($"T,1,______,_,__;");
                sw.Close();
                sw.Dispose();

                if (_posConfig.copyCommand)
                {
                    var sw1 = new StreamWriter($"{path}{DateTime.Now.Year}{DateTime.Now.Month}{DateTime.Now.Day}{DateTime.Now.Second}{DateTime.Now.Millisecond}_{salesOrder.Code}_copy.INP");
                    sw1.WriteLine($"V,1,______,_,__;m1");
                    sw1.Close();
                    sw1.Dispose();
                    sw1 = null;
                }

                try
                {
                    // Reporting is skipped whenever DRALAZA_PC is set to a non-empty value.
                    if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DRALAZA_PC")))
                    {
                        var coupon = BuildCoupon(salesOrder);
                        coupon.Items.Add(repeated);
                        // Any exception here is swallowed, leaving "{}" as the result while the
                        // written file stays.
                        var t = await new FiscalizationService(null).SendPosCouponAsync(coupon);
                        json = t;
                    }
                }
                catch
                {

                }

            }

            return json;
        }
    }
}
