/*
 * Verifies the Excel export routes by seeding paid orders through the API, downloading each export
 * as a base64 workbook and reading back its first sheet. PaidOrders builds a waiter on shift, two
 * tables and a dish priced 7, then closes one order of two dishes and one of a single dish.
 * Workbook flattens the sheet's non-empty cells into strings, so tests can look for single values.
 */
using System.Net.Http.Json;
using System.Text.Json;
using OfficeOpenXml;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>Excel exports (J57–J59), opened and read back.</summary>
    [Collection(nameof(PosApp))]
    public class ExportJobsTests
    {
        private readonly PosApp _app;
        /// <summary>
        /// The range runs from today to tomorrow, so it covers the orders each test closes today.
        /// </summary>
        private static readonly string From = DateTime.Today.ToString("yyyy-MM-dd");
        private static readonly string To = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

        public ExportJobsTests(PosApp app)
        {
            _app = app;
        }

        /// <summary>Every value in the first sheet of the exported workbook.</summary>
        private static async Task<(ExcelWorksheet Sheet, List<string> Values)> Workbook(HttpClient admin, string route)
        {
            var base64 = await admin.GetStringAsync("/api/exports/" + route);
            // The route returns the base64 as a JSON string, so its surrounding quotes are trimmed
            // before decoding.
            var package = new ExcelPackage(new MemoryStream(Convert.FromBase64String(base64.Trim('"'))));
            var sheet = package.Workbook.Worksheets.First();
            // Values are formatted with the invariant culture, so a number such as 14 compares as
            // the string "14" whatever the machine's locale.
            return (sheet, sheet.Cells.Where(c => c.Value != null).Select(c => Convert.ToString(c.Value, System.Globalization.CultureInfo.InvariantCulture)).ToList());
        }

        private async Task<(HttpClient Admin, string Waiter, JsonElement Product)> PaidOrders(string name, object invoiceClient = null)
        {
            var admin = await _app.AdminClient();
            var (waiter, shift) = await _app.WaiterOnShift(admin, name);
            var (_, tables) = await CreateFloor(admin, 2);
            var (dish, _, _) = await _app.CreateProduct(admin, name + " dish", 7);
            foreach (var (table, quantity) in new[] { (tables[0], 2.0), (tables[1], 1.0) })
            {
                var order = await OpenOrder(admin, table, waiter, shift, (dish, quantity));
                // The header goes back whole as a dictionary with only its status changed, so the
                // close call receives every field that was read.
                var header = JsonSerializer.Deserialize<Dictionary<string, object>>((await admin.GetFromJsonAsync<JsonElement>($"/api/sales/orders/{order}")).GetRawText());
                header["status"] = 1;
                // regularInvoice is true only when an invoice client is given, as J59 does.
                await Read(await admin.PutAsJsonAsync($"/api/sales/orders/{order}/close/0", new
                {
                    salesOrder = header,
                    payment = new { paymentMethod = 0, documentId = order, employeeId = waiter, tableId = table, regularInvoice = invoiceClient != null, invoiceClient }
                }));
            }
            return (admin, waiter, dish);
        }

        [Fact]
        public async Task J57_the_sales_export_lists_the_orders_with_their_totals()
        {
            var (admin, waiter, _) = await PaidOrders("hal");

            var (_, values) = await Workbook(admin, $"excel/sales/{From}/{To}/{waiter}/null/null/null/false");
            var (_, byMaker) = await Workbook(admin, $"excel/salesByMaker/{From}/{To}/null/false");

            // 14 is the first table's two dishes at 7 each, and 7 is the second table's single
            // dish.
            Assert.Contains("14", values);
            Assert.Contains("7", values);
            Assert.Contains("Prodhuesi", byMaker);
        }

        [Fact]
        public async Task J58_the_products_list_and_the_deleted_lines_export_name_what_was_made()
        {
            var (admin, waiter, dish) = await PaidOrders("ivy");
            var (_, tables) = await CreateFloor(admin, 1);
            var shift = (await _app.WaiterOnShift(admin, "ivy2")).ShiftId;
            var order = await OpenOrder(admin, tables[0], waiter, shift, (dish, 3));
            var line = (await admin.GetFromJsonAsync<JsonElement>($"/api/sales/order/{order}/items/fetch"))[0].GetProperty("salesOrderItemId").GetString();
            // Deleting an order line is expected to leave an entry that the audit export lists
            // under the dish name.
            await Read(await admin.DeleteAsync($"/api/sales/order/{order}/items/{line}/true/pos1/{waiter}"));

            var (_, products) = await Workbook(admin, "excel/products/list");
            var (_, audit) = await Workbook(admin, $"excel/audit/{From}/{To}");

            Assert.Contains("ivy dish", products);
            Assert.Contains("ivy dish", audit);
        }

        [Fact]
        public async Task J59_the_sales_book_fills_its_template_below_the_headings()
        {
            var (admin, _, _) = await PaidOrders("jax", new { name = "Book Client", fiscalNumber = "L12345678B" });

            var (sheet, values) = await Workbook(admin, $"excel/salesBook/{From}/{To}");

            // The template keeps its title at A1 and the Data heading at B3; the filled rows must
            // include a Z-RAPORT entry.
            Assert.Equal("Libri i shitjeve", sheet.Cells[1, 1].Value);
            Assert.Equal("Data", sheet.Cells[3, 2].Value);
            Assert.Contains("Z-RAPORT", values);
        }
    }
}
