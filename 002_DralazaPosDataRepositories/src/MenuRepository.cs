/*
 * Reads point-of-sale menus for display by turning one flat SQL query into a tree of menus and
 * their products. GetMenusRaw joins menus, menu items, products, categories, VAT rates, vouchers
 * and happy-hour prices, and returns one untracked row per combination. GetMenus groups those rows
 * into menus, each holding its products with their voucher and happy-hour lists. ProductMenu
 * separately finds a menu that lists a given product. All database access goes through the context
 * handed to the base repository.
 */
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Entities;

namespace Dralaza.Pos.Data.Repositories
{
  public class MenuRepository : GenericRepository<Menu>, IMenuRepository
  {
    public MenuRepository(PosDbContext context)
        : base(context)
    { }

    /// <summary>
    /// The inner joins drop menus with no items and products that have no category or VAT row. The
    /// left joins repeat each product once per voucher and happy-hour pairing. The ORDER BY sets
    /// the order that GetMenus keeps.
    /// </summary>
    public List<MenuFetchFlatModel> GetMenusRaw()
    {
      var sql = @"select m.""Id"", m.""Name"", m.""Icon"", m.""Staff"", m.""Active"", m.""Barcode"", Item.""Id"" as ""MenuItemId"", Item.""MenuId"", P.""Name"" as ""ProductName"", P.""Barcode"" as ""ProductBarcode"", 
P.""Order"" as ""ProductOrder"", P.""Recipe"" as ""ProductRecipe"", P.""ProductImage"", P.""IsDynamicCombo"",
P.""IsMultiCombo"", P.""Price"", P.""StaffPrice"", P.""VatId"", P.""Id"" as ""ProductId"", P.""IsCombo"", P.""DynamicQuantityFlag"", P.""DynamicQuantity"", P.""HasVouchers"", P.""CourseSpliter"", 
P.""ServiceFee"" as ""ProductServiceFee"", P.""IntegrationData"", V.""Level"" as ""Vat"", C.""Id"" as ""CategoryId"", C.""Color"" as ""CategoryColor"", C.""MenuOrder"" as ""CategoryMenuOrder"",
C.""Name"" as ""CategoryName"", PV.""VoucherId"", PV.""Default"", PV.""Repeats"", PV.""FromDate"", PV.""ToDate"", PH.""Price"" as ""HappyHourPrice"", PH.""Days"" as ""HappyHourDays"", PH.""FromDate"" as ""HappyHourFromDate"", PH.""ToDate"" as ""HappyHourToDate"", PH.""DisplayInInterval"",
VC.""Value"" from ""Menus"" m inner join ""MenuItems"" Item on m.""Id"" = Item.""MenuId"" inner join ""Products"" P on Item.""ProductId"" = P.""Id"" inner join ""ProductCategories"" C on P.""CategoryId"" = C.""Id"" 
inner join ""Vats"" V on P.""VatId"" = V.""Id"" 
left join ""ProductsVouchers"" PV on P.""Id"" = PV.""ProductId"" 
left join ""Vouchers"" VC on PV.""VoucherId"" = VC.""Id""
left join ""ProductHappyHour"" as PH on P.""Id""=PH.""ProductId""
where P.""Active""=true and P.""Deleted""=false ORDER BY  m.""Order"", C.""MenuOrder"", P.""Order"", P.""Name"" ";

      // AsNoTracking keeps these read-only rows out of the change tracker.
      var menu = Context.MenuFetchFlatModel.FromSqlRaw(sql).AsNoTracking().ToList();
      return menu;
    }

    public List<MenuFetchModel> GetMenus()
    {
      // A product arrives as one row per voucher and happy-hour pair. With 2 vouchers and 3 happy
      // hours, its 6 rows give 2 vouchers, kept once each by VoucherId. They also give 3 happy
      // hours, taken only from rows that share the first row's VoucherId (null matches null) and
      // have a happy-hour column set. A null DisplayInInterval becomes false.
      var rawM = GetMenusRaw();
      // GroupBy keeps first-appearance order, so menus and products follow the SQL sort. Products
      // are grouped by ProductId, so a product listed twice in one menu becomes one item carrying
      // the first row's MenuItemId.
      List<MenuFetchModel> menu = rawM.GroupBy(m => new { m.Id, m.Name, m.Icon, m.Staff, m.Active, m.Barcode }).Select(gso => new MenuFetchModel
      {
        Id = gso.Key.Id,
        Name = gso.Key.Name,
        Icon = gso.Key.Icon,
        Staff = gso.Key.Staff,
        Active = gso.Key.Active,
        Barcode = gso.Key.Barcode,
        MenuItems = gso.GroupBy(g => g.ProductId).Select(t => new MenuItemsFetchModel
        {
          MenuId = gso.Key.Id,
          MenuItemId = t.FirstOrDefault().MenuItemId.Value,
          ProductName = t.FirstOrDefault().ProductName,
          ProductBarcode = t.FirstOrDefault().ProductBarcode,
          ProductId = t.FirstOrDefault().ProductId.Value,
          Vat = t.FirstOrDefault().Vat.Value,
          Price = t.FirstOrDefault().Price.Value,
          StaffPrice = t.FirstOrDefault().StaffPrice,
          IsCombo = t.FirstOrDefault().IsCombo.Value,
          IsDynamicCombo = t.FirstOrDefault().IsDynamicCombo.Value,
          IsMultiCombo = t.FirstOrDefault().IsMultiCombo.Value,
          ProductRecipe = t.FirstOrDefault().ProductRecipe,
          ProductImage = t.FirstOrDefault().ProductImage,
          ProductOrder = t.FirstOrDefault().ProductOrder.Value,
          VatId = t.FirstOrDefault().VatId.Value,
          CategoryName = t.FirstOrDefault().CategoryName,
          CategoryMenuOrder = t.FirstOrDefault().CategoryMenuOrder.Value,
          CategoryId = t.FirstOrDefault().CategoryId.Value,
          CategoryColor = t.FirstOrDefault().CategoryColor,
          DynamicQuantityFlag = t.FirstOrDefault().DynamicQuantityFlag,
          DynamicQuantity = t.FirstOrDefault().DynamicQuantity,
          HasVouchers = t.FirstOrDefault().HasVouchers,
          ProductServiceFee = t.FirstOrDefault().ProductServiceFee,
          CourseSpliter = t.FirstOrDefault().CourseSpliter,
          IntegrationData = t.FirstOrDefault().IntegrationData,
          ProductsVouchers = t.Where(g => g.VoucherId != null).GroupBy(g => g.VoucherId).Select(v => v.First()).Select(g => new ProductsVouchersModel { VoucherId = g.VoucherId, ProductId = g.ProductId, Default = g.Default, FromDate = g.FromDate, ToDate = g.ToDate, Value = g.Value, Repeats = g.Repeats}).ToList(),
          ProductHappyHour = t.Where(g => g.VoucherId == t.First().VoucherId && (g.HappyHourPrice != null || g.HappyHourFromDate != null || g.HappyHourToDate != null || g.HappyHourDays != null || g.DisplayInInterval != null)).Select(g => new ProductHappyHour() { ProductId = g.ProductId, Price = g.HappyHourPrice, FromDate = g.HappyHourFromDate, ToDate = g.HappyHourToDate, Days = g.HappyHourDays, DisplayInInterval = g.DisplayInInterval ?? false }).ToList()
        }).ToList()
      }).ToList();
      return menu;
    }

    /// <summary>
    /// The {0} placeholder sends ProductId as a database parameter. The method returns null when no
    /// menu lists the product, and any one of them when several do, since the query has no ORDER
    /// BY.
    /// </summary>
    public Menu ProductMenu(Guid ProductId)
    {
      var sql = @"select m.""Id"", m.""Name"", m.""ParentId"", m.""Icon"", m.""Order"", m.""Active"", m.""Staff"", m.""Barcode"" from ""MenuItems"" as mi inner join ""Menus"" as m on m.""Id"" = mi.""MenuId"" where mi.""ProductId""={0} ";
      var Menu = Context.Menus.FromSqlRaw(sql, ProductId).AsNoTracking().FirstOrDefault();

      return Menu;
    }
  }
}
