/*
 * Reads and closes vendor purchases, which are rows of the shared Documents table with
 * Discriminator 'VendorPurchase'. The list methods run raw SQL into untracked models. Close
 * finalizes an open purchase: it numbers it, recomputes totals, sets product purchase prices, adds
 * Stock rows, and commits with one SaveChanges.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Framework.Exceptions;

namespace Dralaza.Pos.Data.Repositories
{
    public class VendorPurchaseRepository : GenericRepository<VendorPurchase>, IVendorPurchaseRepository
    {
        private readonly PosConfig _posConfig;
        public VendorPurchaseRepository(PosDbContext context, PosConfig posConfig) : base(context)
        {
            _posConfig = posConfig;
        }

        /// <summary>
        /// Returns at most 100 purchases, newest first, with vendor and employee names joined in;
        /// the column aliases match the VendorPurchaseListModel properties.
        /// </summary>
        public List<VendorPurchaseListModel> VendorPurchasesList(DateTime? paginationValue, string searchValue)
        {
            string filter = "";
            var parameters = new List<object>();
            // The text "null" means no search; any other value filters on code, vendor name or
            // invoice number, ignoring case.
            if (searchValue != "null")
            {
                filter = " AND (LOWER(d.\"Code\") LIKE LOWER({0}) or LOWER(v.\"Name\") LIKE LOWER({0}) or LOWER(d.\"InvoiceNumber\") LIKE LOWER({0})) ";
                // The value goes in as parameter {0}, wrapped so it matches anywhere: "ab" becomes
                // "%ab%".
                parameters.Add($"%{searchValue}%");
            }

            // With paginationValue set, only rows dated strictly before it come back, so the
            // oldest Date of one page fetches the next page.
            string query = "select d.\"Id\", d.\"VendorId\", d.\"VendorPurchase_EmployeeId\" as \"EmployeeId\", d.\"Description\", d.\"SubTotal\", d.\"VatAmount\", " +
                "d.\"Code\", d.\"InvoiceDate\", d.\"Date\", d.\"PurchaseInvoicePayment\", d.\"Status\", d.\"InvoiceNumber\", v.\"Name\" as \"VendorName\", " +
                "e.\"Name\" as \"EmployeeName\" from \"Documents\" as d " +
                "left join \"Vendors\" as v on v.\"Id\" = d.\"VendorId\" left join \"Employees\" as e on e.\"Id\" = d.\"VendorPurchase_EmployeeId\" " +
                "where d.\"Discriminator\" = 'VendorPurchase' " + filter +
                (paginationValue.HasValue ? "  AND d.\"Date\"<'" + paginationValue.Value.ToString("yyyy-MM-dd HH:mm:ss.ffffff") + "' " : "") +
                " ORDER BY d.\"Date\" DESC  LIMIT 100";

            return Context.VendorPurchaseListModel.FromSqlRaw(query, parameters.ToArray()).AsNoTracking().ToList();
        }

        public VendorPurchaseListTotalsModel VendorPurchasesListTotals(DateTime? paginationValue, string searchValue)
        {
            // Sums SubTotal plus VatAmount, and PurchaseInvoicePayment, over all vendor purchase
            // rows into one totals row.
            string query = "select SUM(d.\"SubTotal\" + d.\"VatAmount\") as \"Total\", SUM(d.\"PurchaseInvoicePayment\") as \"PurchaseInvoicePaymentTotal\" " +
                "from \"Documents\" d left join \"Vendors\" as v on v.\"Id\" = d.\"VendorId\" where d.\"Discriminator\" = 'VendorPurchase' ";

            return Context.VendorPurchaseListTotalsModel.FromSqlRaw(query).AsNoTracking().FirstOrDefault();
        }
        public VendorPurchase Close(Guid id)
        {
            var vendorPurchase = Context.VendorPurchases.AsNoTracking().Where(e => e.Id == id).FirstOrDefault();
            // A purchase that is not Open, or that has no items, raises a localized exception
            // before anything is saved.
            if (vendorPurchase.Status != DocumentStatus.Open)
            {
                throw new DralazaGeneralException(_posConfig.Localizator.Get("This vendor purchase can not be updated anymore", _posConfig.LanguageCode));
            }

            // Number only reads the current maximum, so a later throw uses up nothing; number 8
            // gives code "VP-8".
            vendorPurchase.Number = Number();
            vendorPurchase.Code = $"VP-{vendorPurchase.Number}";

            var items = Context.VendorPurchaseItems.AsNoTracking().Include(e => e.Vat).Where(e => e.DocumentId == id).ToList();
            if (!items.Any())
            {
                throw new DralazaGeneralException(_posConfig.Localizator.Get("Nuk ka asnje produkt ne liste", _posConfig.LanguageCode));
            }

            double totalWithoutVat = 0;
            double total = 0;
            Product product;
            foreach (var item in items)
            {
                // A product already tracked from an earlier line comes from Local, so it stays a
                // single instance and the last line's price wins.
                product = Context.Products.Local.FirstOrDefault(p => p.Id == item.ProductId)
                    ?? Context.Products.AsNoTracking().Include(p => p.Vat).Where(p => p.Id == item.ProductId).AsNoTracking().FirstOrDefault(); ;
                // PricePerUnit includes VAT: price 12, quantity 2 and a divisor of 1.2 add 24 to
                // total and 20 to totalWithoutVat.
                totalWithoutVat += item.PricePerUnit * item.Quantity / (1 + item.Vat.Level / 100);
                total += item.PricePerUnit * item.Quantity;
                product.PurchasePrice = item.PricePerUnit;
                product.PurchasePriceWithoutVat = item.PricePerUnit / (1 + item.Vat.Level / 100);
                // Clearing Vat keeps the loaded VAT entity out of what Attach and Update track.
                product.Vat = null;
                // Exceptions from Attach and Update are discarded; Update marks every property as
                // modified.
                try
                {
                    Context.Products.Attach(product);
                }
                catch { }
                try
                {
                    Context.Products.Update(product);
                }
                catch { }
                if (product.StockDecrease)
                {
                    // A stock-decreasing product gets one Stock row per line, with a positive
                    // quantity: -3 becomes 3.
                    Stock stock = new()
                    {
                        Id = Guid.NewGuid(),
                        ProductId = item.ProductId,
                        DocumentId = item.DocumentId,
                        Quantity = Math.Abs(item.Quantity)
                    };
                    Context.Stocks.Add(stock);
                }
            }

            vendorPurchase.SubTotal = totalWithoutVat;
            vendorPurchase.VatAmount = total - totalWithoutVat;
            vendorPurchase.Status = DocumentStatus.Completed;
            try
            {
                Context.VendorPurchases.Attach(vendorPurchase);
            }
            catch { }
            try
            {
                Context.VendorPurchases.Update(vendorPurchase);
            }
            catch { }
            // One SaveChanges writes the product updates, the Stock rows and the completed
            // purchase together.
            Context.SaveChanges();

            return vendorPurchase;
        }

        /// <summary>
        /// Returns the highest Number plus 1, read into memory first: existing numbers 1, 2 and 7
        /// give 8, and no purchases give 1.
        /// </summary>
        public int Number()
        {
            var value = Context.VendorPurchases.Select(e => e.Number).ToList().DefaultIfEmpty(0).Max() + 1;

            return value;
        }
    }
}
