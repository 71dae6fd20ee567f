/*
 * Drives the catalogue endpoints over HTTP as the admin client and checks each outcome by reading
 * it back or by the status code returned. Every test makes its own products, categories and lists
 * with fresh names, since the PosApp fixture and its data are shared across the collection.
 * Updates go through Change, which sends the server's own JSON with one field replaced, and file
 * uploads go through Upload as a multipart "file" field.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Xunit;
using static DralazaPos.Tests.PosApp;

namespace DralazaPos.Tests
{
    /// <summary>The catalogue: products, categories, addons and items, menus, price lists, units, makers, VAT (J9–J14).</summary>
    [Collection(nameof(PosApp))]
    public class CatalogueJobsTests
    {
        private readonly PosApp _app;

        public CatalogueJobsTests(PosApp app)
        {
            _app = app;
        }

        [Fact]
        public async Task J9_a_product_is_created_listed_repriced_and_switched_off_and_on()
        {
            var admin = await _app.AdminClient();
            // CreateProduct's second and third values are used as the category's id and,
            // elsewhere, as the VAT's id.
            var (product, category, _) = await _app.CreateProduct(admin, "Espresso", 1.5);
            var id = product.GetProperty("id").GetString();

            var listed = await admin.GetFromJsonAsync<JsonElement>($"/api/products/getByCategory/{category}");
            // Change sends the product back as fetched with only its price changed, from 1.5 to
            // 1.8, so the PUT carries every other field unchanged.
            var repriced = await Read(await admin.PutAsJsonAsync($"/api/products/{id}", Change(product, "price", 1.8)));
            await Read(await admin.PutAsync($"/api/products/{id}/deactivate", null));
            var off = await admin.GetFromJsonAsync<JsonElement>($"/api/products/{id}");
            await Read(await admin.PutAsync($"/api/products/{id}/activate", null));

            // The generated code must be exactly 32 lower-case hexadecimal characters.
            Assert.Matches("^[0-9a-f]{32}$", product.GetProperty("code").GetString());
            Assert.Contains(listed.EnumerateArray(), p => p.GetProperty("id").GetString() == id);
            Assert.Equal(1.8, repriced.GetProperty("price").GetDouble());
            Assert.False(off.GetProperty("active").GetBoolean());
            // A fresh Guid names no product, so the fetch must answer 404.
            Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync($"/api/products/{Guid.NewGuid()}")).StatusCode);
            // The upload's answer must end in ".png", like the name that was sent, while the text
            // file must be refused with 422.
            Assert.EndsWith(".png", await (await Upload(admin, "/api/products/upload", "photo.png", Png)).Content.ReadAsStringAsync());
            Assert.Equal(HttpStatusCode.UnprocessableEntity, (await Upload(admin, "/api/products/upload", "notes.txt", "not an image"u8.ToArray())).StatusCode);
        }

        [Fact]
        public async Task J10_a_category_is_updated_and_deactivated()
        {
            var admin = await _app.AdminClient();
            var category = await Read(await admin.PostAsJsonAsync("/api/product/categories", new { name = "Drinks", active = true, categoryType = 1 }));
            var id = category.GetProperty("id").GetString();

            // Only the colour differs from the category as it was created.
            var updated = await Read(await admin.PutAsJsonAsync($"/api/product/categories/{id}", Change(category, "color", "#ff0000")));
            await Read(await admin.PutAsync($"/api/product/categories/{id}/deactivate", null));

            Assert.Equal("#ff0000", updated.GetProperty("color").GetString());
            Assert.False((await admin.GetFromJsonAsync<JsonElement>($"/api/product/categories/{id}")).GetProperty("active").GetBoolean());
        }

        [Fact]
        public async Task J10_a_category_with_happy_hours_and_products_is_deleted_softly_with_them()
        {
            var admin = await _app.AdminClient();
            // Only the VAT id from CreateProduct is needed, to create the second product inside
            // the new category.
            var (_, _, vat) = await _app.CreateProduct(admin, "Shot", 1);
            // The category is created with one happy-hour row that runs for a week from today.
            var category = await Read(await admin.PostAsJsonAsync("/api/product/categories", new
            {
                name = "Happy", active = true, productHappyHour = new[] { new { price = 1.0, fromDate = DateTime.Today, toDate = DateTime.Today.AddDays(7), days = "1,2,3" } }
            }));
            var id = category.GetProperty("id").GetString();
            var product = await Read(await admin.PostAsJsonAsync("/api/products", new { name = "Spritz", price = 4, active = true, productType = 0, vatId = vat, categoryId = id }));

            // The delete is soft: afterwards the category is missing from the list, while its
            // product can still be fetched by id with deleted set to true.
            await Read(await admin.DeleteAsync($"/api/product/categories/{id}"));

            Assert.DoesNotContain((await admin.GetFromJsonAsync<JsonElement>("/api/product/categories")).EnumerateArray(), c => c.GetProperty("id").GetString() == id);
            Assert.True((await admin.GetFromJsonAsync<JsonElement>($"/api/products/{product.GetProperty("id").GetString()}")).GetProperty("deleted").GetBoolean());
        }

        [Fact]
        public async Task J11_a_product_gets_addons_and_recipe_items()
        {
            var admin = await _app.AdminClient();
            var (coffee, _, _) = await _app.CreateProduct(admin, "Latte", 2);
            var (milk, _, _) = await _app.CreateProduct(admin, "Milk", 0.5);
            var parent = coffee.GetProperty("id").GetString();
            var part = milk.GetProperty("id").GetString();

            await Read(await admin.PostAsJsonAsync($"/api/product/{parent}/addons", new { productId = part, parentProductId = parent, price = 0.2, quantity = 1 }));
            await Read(await admin.PostAsJsonAsync($"/api/product/{parent}/items", new { productId = part, parentProductId = parent, quantity = 0.2 }));
            // This addon omits price and quantity and must be refused with 422. The single-element
            // lists below also show that only the first addon and the one item were stored.
            var noQuantity = await admin.PostAsJsonAsync($"/api/product/{parent}/addons", new { productId = part, parentProductId = parent });

            Assert.Single((await admin.GetFromJsonAsync<JsonElement>($"/api/product/{parent}/addons")).EnumerateArray());
            Assert.Single((await admin.GetFromJsonAsync<JsonElement>($"/api/product/{parent}/items")).EnumerateArray());
            Assert.Equal(HttpStatusCode.UnprocessableEntity, noQuantity.StatusCode);
        }

        [Fact]
        public async Task J12_a_menu_lists_its_items_for_the_pos()
        {
            var admin = await _app.AdminClient();
            var (tea, _, _) = await _app.CreateProduct(admin, "Tea", 1.2);
            var (juice, _, _) = await _app.CreateProduct(admin, "Juice", 2.2);
            var menu = await Read(await admin.PostAsJsonAsync("/api/menus", new { name = "Bar", active = true }));
            var menuId = menu.GetProperty("id").GetString();

            await Read(await admin.PostAsJsonAsync($"/api/menu/{menuId}/items", new { menuId, productId = tea.GetProperty("id").GetString(), order = 1 }));
            // The second item goes in through the bulk route as a one-element array, so the two
            // fetched prices cover both ways of adding an item.
            await Read(await admin.PostAsJsonAsync($"/api/menu/{menuId}/items/createBulk", new[] { new { menuId, productId = juice.GetProperty("id").GetString(), order = 2 } }));
            var fetched = await admin.GetFromJsonAsync<JsonElement>($"/api/menu/{menuId}/items/fetch");
            var menus = await admin.GetFromJsonAsync<JsonElement>("/api/menus/fetch");
            // Single also requires the menu to hold exactly one Tea line, whose voucher and
            // happy-hour lists must be present even when they are empty.
            var teaLine = menus.EnumerateArray().Single(m => m.GetProperty("id").GetString() == menuId).GetProperty("menuItems")
                .EnumerateArray().Single(i => i.GetProperty("productName").GetString() == "Tea");

            // The prices are sorted before comparing, so the check does not depend on the order
            // the fetch returns; 1.2 and 2.2 are the two products' own prices.
            Assert.Equal(new[] { 1.2, 2.2 }, fetched.EnumerateArray().Select(i => i.GetProperty("price").GetDouble()).OrderBy(p => p));
            Assert.Empty(teaLine.GetProperty("productsVouchers").EnumerateArray());
            Assert.Empty(teaLine.GetProperty("productHappyHour").EnumerateArray());
        }

        [Fact]
        public async Task J13_activating_a_price_list_rewrites_product_prices()
        {
            var admin = await _app.AdminClient();
            var (product, _, _) = await _app.CreateProduct(admin, "Beer", 3);
            var productId = product.GetProperty("id").GetString();
            // The list starts inactive and is switched on only by the PUT after its item is added;
            // after that, the beer must cost 3.5 instead of 3.
            var list = await Read(await admin.PostAsJsonAsync("/api/priceLists", new { name = "Evening", active = false }));
            var listId = list.GetProperty("id").GetString();

            await Read(await admin.PostAsJsonAsync($"/api/priceLists/{listId}/items", new { priceListId = listId, productId, price = 3.5 }));
            await Read(await admin.PutAsJsonAsync($"/api/priceLists/{listId}", Change(list, "active", true)));

            Assert.Equal(3.5, (await admin.GetFromJsonAsync<JsonElement>($"/api/products/{productId}")).GetProperty("price").GetDouble());
        }

        [Fact]
        public async Task J14_units_makers_and_vat_rates_are_kept()
        {
            var admin = await _app.AdminClient();
            var (product, _, vat) = await _app.CreateProduct(admin, "Water", 1);
            var unit = await Read(await admin.PostAsJsonAsync("/api/product/units", new { name = "kg", active = true }));
            var maker = await Read(await admin.PostAsJsonAsync("/api/makers", new { name = "Brewery", active = true }));

            await Read(await admin.PutAsync($"/api/product/units/{unit.GetProperty("id").GetString()}/deactivate", null));
            // This route is only called; no assertion reads its effect.
            await Read(await admin.PutAsync($"/api/vats/updateProducts/{vat}", null));
            // A VAT level below zero must be refused with 422.
            var negative = await admin.PostAsJsonAsync("/api/vats", new { level = -1 });

            Assert.Contains((await admin.GetFromJsonAsync<JsonElement>("/api/makers")).EnumerateArray(), m => m.GetProperty("id").GetString() == maker.GetProperty("id").GetString());
            Assert.False((await admin.GetFromJsonAsync<JsonElement>($"/api/product/units/{unit.GetProperty("id").GetString()}")).GetProperty("active").GetBoolean());
            Assert.Equal(HttpStatusCode.UnprocessableEntity, negative.StatusCode);
        }

        /// <summary>A 1 x 1 PNG image.</summary>
        internal static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");

        /// <summary>Posts one file as the upload forms do.</summary>
        internal static Task<HttpResponseMessage> Upload(HttpClient admin, string route, string name, byte[] content) =>
            admin.PostAsync(route, new MultipartFormDataContent { { new ByteArrayContent(content), "file", name } });

        private static object Change(JsonElement body, string name, object value)
        {
            // The values come back as JsonElement, which System.Text.Json writes out again
            // unchanged, so only the named field differs in the resulting body; a name missing
            // from the body is added.
            var fields = JsonSerializer.Deserialize<Dictionary<string, object>>(body.GetRawText());
            fields[name] = value;
            return fields;
        }
    }
}
