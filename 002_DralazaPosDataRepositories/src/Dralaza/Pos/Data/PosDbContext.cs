/*
 * Sets up the Entity Framework Core session for the POS database, combining the ASP.NET Core
 * Identity tables with the POS entities and many read-only result shapes. Types marked HasNoKey in
 * OnModelCreating are keyless: EF Core reads them but never tracks, inserts, updates or deletes
 * them. The constructor turns off query tracking by default, so code that edits queried rows must
 * attach or update them before SaveChanges. OnModelCreating marks the keyless shapes, seeds the
 * Language rows, lets Identity configure its tables, and then passes the builder to
 * ValueExtensionsTranslation.Register.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data.MessageBroker.Models;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using ProductItem = Dralaza.Pos.Entities.ProductItem;

namespace Dralaza.Pos.Data;

/// <summary>
/// Identity uses Guid keys and custom classes for users, roles, claims, logins and tokens, so every
/// Identity foreign key is a Guid, and the Identity managers and stores used with this context must
/// be built on these same User and Role types.
/// </summary>
public class PosDbContext : IdentityDbContext<User, Role, Guid, UserClaim, UserRole, UserLogin, RoleClaim, UserToken>
{
    /// <summary>
    /// By EF Core convention a table-mapped set takes its table name from the property name unless
    /// the type configures its own name, so renaming one of these properties changes the table EF
    /// expects and needs a matching migration or an explicit mapping.
    /// </summary>
    public DbSet<Vat> Vats { get; set; }

    public DbSet<Product> Products { get; set; }

    public DbSet<ProductCategory> ProductCategories { get; set; }

    /// <summary>
    /// Property names do not follow one pattern, as singular ProductCategoryPrinter sits beside
    /// plural Products, so read the actual property name rather than assuming a plural when writing
    /// queries or migrations.
    /// </summary>
    public DbSet<ProductCategoryPrinter> ProductCategoryPrinter { get; set; }

    public DbSet<ProductItem> ProductItems { get; set; }

    public DbSet<ProductAddon> ProductAddons { get; set; }

    public DbSet<Vendor> Vendors { get; set; }

    public DbSet<Menu> Menus { get; set; }

    public DbSet<MenuItem> MenuItems { get; set; }

    public DbSet<Printer> Printers { get; set; }

    public DbSet<Employee> Employees { get; set; }

    public DbSet<Table> Tables { get; set; }

    public DbSet<TablePlan> TablePlans { get; set; }

    public DbSet<Document> Documents { get; set; }

    public DbSet<DocumentItem> DocumentItems { get; set; }

    public DbSet<SalesOrder> SalesOrders { get; set; }

    public DbSet<SalesOrderItem> SalesOrderItems { get; set; }

    public DbSet<Stock> Stocks { get; set; }

    public DbSet<StockChange> StockChanges { get; set; }

    public DbSet<StockChangeItem> StockChangeItems { get; set; }

    public DbSet<Payment> Payments { get; set; }

    public DbSet<VendorPurchase> VendorPurchases { get; set; }

    public DbSet<VendorPurchaseItem> VendorPurchaseItems { get; set; }

    public DbSet<EmployeeClockTime> EmployeeClockTimes { get; set; }

    public DbSet<ProductUnit> ProductUnits { get; set; }

    /// <summary>
    /// PosConfiguations is the name callers use and, by the naming convention, the expected table
    /// name; the keyless POSConfigurationModel configured in OnModelCreating is a separate type.
    /// </summary>
    public DbSet<PosConfiguration> PosConfiguations { get; set; }

    public DbSet<Audit> Audits { get; set; }

    public DbSet<AuditEvent> AuditEvents { get; set; }

    public DbSet<Bank> Banks { get; set; }

    public DbSet<DeliveryClient> DeliveryClients { get; set; }

    public DbSet<InvoiceClient> InvoiceClients { get; set; }

    public DbSet<TableTransfer> TableTransfers { get; set; }

    public DbSet<WaiterExpense> WaiterExpenses { get; set; }

    public DbSet<GeneralPrinter> GeneralPrinters { get; set; }

    public DbSet<FiscalPrinterType> FiscalPrinterTypes { get; set; }

    public DbSet<Country> Countries { get; set; }

    public DbSet<IpTable> IpTables { get; set; }

    public DbSet<Voucher> Vouchers { get; set; }

    public DbSet<ProductsVouchers> ProductsVouchers { get; set; }

    public DbSet<Client> Clients { get; set; }

    /// <summary>
    /// From SalesValues through SalesByCategoryReportModel every set is configured keyless below:
    /// they hold rows shaped by queries rather than rows this context saves, and passing one of
    /// them to Add or Update throws because EF Core cannot track an instance without a key.
    /// </summary>
    public DbSet<SalesValues> SalesValues { get; set; }

    public DbSet<SalesProductValues> SalesProductValues { get; set; }

    public DbSet<TableFetchModel> TableFetchModel { get; set; }

    public DbSet<SalesOrderFetchFlatModel> SalesOrderFetchFlatModel { get; set; }

    public DbSet<SalesOrderFetchModel> SalesOrderFetchModel { get; set; }

    public DbSet<SalesOrderItemFetchModel> SalesOrderItemFetchModel { get; set; }

    public DbSet<MaxNumberModel> MaxNumberModel { get; set; }

    public DbSet<SalesOrderModelStatus> SalesOrderModelStatus { get; set; }

    public DbSet<MenuFetchFlatModel> MenuFetchFlatModel { get; set; }

    public DbSet<ComboFetchFlatModel> ComboFetchFlatModel { get; set; }

    public DbSet<SalesOrderPaymentItemModelReport> SalesOrderPaymentItemModelReport { get; set; }

    public DbSet<SalesOrderPaymentModelReport> SalesOrderPaymentModelReport { get; set; }

    /// <summary>
    /// SalesOrderPaymentModelReportDownload is keyless like its neighbours even though its HasNoKey
    /// call sits further down; the order of those calls inside OnModelCreating does not matter.
    /// </summary>
    public DbSet<SalesOrderPaymentModelReportDownload> SalesOrderPaymentModelReportDownload { get; set; }

    public DbSet<ComboParentItemsFetchModel> ComboParentItemsFetchModel { get; set; }

    public DbSet<ProductSalesReportModel> ProductSalesReportModel { get; set; }

    public DbSet<ProductHourlySalesReportModel> ProductHourlySalesReportModel { get; set; }

    public DbSet<VendorPurchasesReportModel> VendorPurchasesReportModel { get; set; }

    public DbSet<VendorPurchasesItemsReportModel> VendorPurchasesItemsReportModel { get; set; }

    public DbSet<StockChangesReportModel> StockChangesReportModel { get; set; }

    public DbSet<StockChangesItemsReportModel> StockChangesItemsReportModel { get; set; }

    public DbSet<HandoutsReportModel> HandoutsReportModel { get; set; }

    public DbSet<StocksReportModel> StocksReportModel { get; set; }

    public DbSet<EmployeesReportModel> EmployeesReportModel { get; set; }

    public DbSet<EmployeeClocktimeModel> EmployeeClocktimeModel { get; set; }

    public DbSet<EmployeeData> EmployeeData { get; set; }

    public DbSet<ProductItemStockModel> ProductItemStockModel { get; set; }

    public DbSet<ClockedinEmployee> ClockedinEmployee { get; set; }

    public DbSet<HandoutsReportTotalsModel> HandoutsReportTotalsModel { get; set; }

    public DbSet<SalesOrderPaymentTotalsModelReport> SalesOrderPaymentTotalsModelReport { get; set; }

    public DbSet<VendorPurchasesReportTotalsModel> VendorPurchasesReportTotalsModel { get; set; }

    public DbSet<StockGraphModel> StockGraphModel { get; set; }

    public DbSet<ProductHourlySalesGraphModel> ProductHourlySalesGraphModel { get; set; }

    public DbSet<ProductHourlySalesGraphValues> ProductHourlySalesGraphValues { get; set; }

    public DbSet<ProductSalesValuesReport> ProductSalesValuesReport { get; set; }

    public DbSet<ProductSalesValues> ProductSalesValues { get; set; }

    public DbSet<TablePlansModel> TablePlansModel { get; set; }

    public DbSet<UsersModel> UsersModel { get; set; }

    public DbSet<SalesOrderReportFlat> SalesOrderReportFlat { get; set; }

    public DbSet<SalesCategoryItemModelMobile> SalesCategoryItemModelMobile { get; set; }

    public DbSet<StockReportMobile> StockReportMobile { get; set; }

    public DbSet<StockThresholdModel> StockThresholdModel { get; set; }

    public DbSet<TableOrdersMobileFlat> TableOrdersMobileFlat { get; set; }

    public DbSet<SalesReportFlatMobile> SalesReportFlatMobile { get; set; }

    public DbSet<EmployeModelFlatMobile> EmployeModelFlatMobile { get; set; }

    public DbSet<DeliveryReportModel> DeliveryReportModel { get; set; }

    public DbSet<DeliveryReportTotalsModel> DeliveryReportTotalsModel { get; set; }

    public DbSet<ModelInfoMobile> ModelInfoMobile { get; set; }

    public DbSet<ClientCardReport> ClientCardReport { get; set; }

    public DbSet<DataDirectoryPGSQL> DataDirectoryPGSQL { get; set; }

    /// <summary>
    /// ProductStock is keyless, so stock figures read through it cannot be saved back, whereas
    /// Stocks, StockChanges and StockChangeItems have no HasNoKey call and are saveable entities.
    /// </summary>
    public DbSet<ProductStock> ProductStock { get; set; }

    public DbSet<ProductsBarcode> ProductsBarcode { get; set; }

    public DbSet<ProductsBarcodeFlatModel> ProductsBarcodeFlatModel { get; set; }

    public DbSet<ProductsVouchersModel> ProductsVouchersModel { get; set; }

    public DbSet<MenuItemsFetchModel> MenuItemsFetchModel { get; set; }

    public DbSet<StaffOrderLimitModel> StaffOrderLimitModel { get; set; }

    public DbSet<SalesDayReportModel> SalesDayReportModel { get; set; }

    public DbSet<SalesByCategoryReportModel> SalesByCategoryReportModel { get; set; }

    /// <summary>
    /// StockReset has no HasNoKey call, so unlike the report shapes around it EF Core treats it as
    /// a keyed, saveable entity, and model building fails if no key can be found for it.
    /// </summary>
    public DbSet<StockReset> StockReset { get; set; }

    public DbSet<ProductWithStockModel> ProductWithStockModel { get; set; }

    public DbSet<Language> Language { get; set; }

    public DbSet<ProductHappyHour> ProductHappyHour { get; set; }

    public DbSet<Maker> Makers { get; set; }

    public DbSet<SalesByMakerReportModel> SalesByMakerReportModel { get; set; }

    public DbSet<DailyReportPrintModel> DailyReportPrintModel { get; set; }

    public DbSet<DeliveryClientReportModel> DeliveryClientReportModel { get; set; }

    public DbSet<DocumentAudit> DocumentAudits { get; set; }

    /// <summary>
    /// LicenceInfo and DocumentAudits are keyed as well; only sets whose type appears in the
    /// HasNoKey block are read-only.
    /// </summary>
    public DbSet<LicenceInfo> LicenceInfo { get; set; }

    public DbSet<SalesOrderFetchModelLiveTicker> SalesOrderFetchModelLiveTicker { get; set; }

    public DbSet<NameValueModel> NameValueModel { get; set; }

    public DbSet<PurchaseBookReportModel> PurchaseBookReportModel { get; set; }

    public DbSet<SalesBookReportModel> SalesBookReportModel { get; set; }

    /// <summary>
    /// Displays, ProductCategoryDisplays and DisplayScreenOrderItems are keyed and saveable; the
    /// expense and purchase-list sets that follow are keyless.
    /// </summary>
    public DbSet<Display> Displays { get; set; }

    public DbSet<ProductCategoryDisplay> ProductCategoryDisplays { get; set; }

    public DbSet<DisplayScreenOrderItem> DisplayScreenOrderItems { get; set; }

    public DbSet<EmplooyeExpensesModel> EmplooyeExpensesModels { get; set; }

    public DbSet<VendorPurchaseListModel> VendorPurchaseListModel { get; set; }

    public DbSet<VendorPurchaseListTotalsModel> VendorPurchaseListTotalsModel { get; set; }

    public DbSet<ProductTransactionModel> ProductTransactionModel { get; set; }

    public DbSet<ActionValueModel> ActionValueModel { get; set; }

    public DbSet<ProductTransactionsResultModel> ProductTransactionsResultModel { get; set; }

    public DbSet<RegularInvoiceClientsReportModel> RegularInvoiceClientsReportModel { get; set; }

    public DbSet<EmployeeExpensesMobileModel> EmployeeExpensesMobileModel { get; set; }

    public DbSet<ProductIntervalModelReport> ProductIntervalModelReport { get; set; }

    public DbSet<ClientCardTotalReport> ClientCardTotalReport { get; set; }

    public DbSet<ProductExportModel> ProductExportModel { get; set; }

    public DbSet<IngredientReportModel> IngredientReportModel { get; set; }

    public DbSet<ProductBetweenHoursSalesReportModel> ProductBetweenHoursSalesReportModel { get; set; }

    public DbSet<ProductBetweenHoursSalesReportTotalsModel> ProductBetweenHoursSalesReportTotalsModel { get; set; }

    /// <summary>
    /// PriceLists and PriceListItems are keyed and saveable, while EmployeeProductSalesModel and
    /// the sets after it up to PaymentHistory are keyless.
    /// </summary>
    public DbSet<PriceList> PriceLists { get; set; }

    public DbSet<PriceListItem> PriceListItems { get; set; }

    public DbSet<EmployeeProductSalesModel> EmployeeProductSalesModel { get; set; }

    public DbSet<DoNotPrintProductIdsModel> DoNotPrintProductIdsModel { get; set; }

    public DbSet<CloseOrderModel> CloseOrderModel { get; set; }

    public DbSet<OrderSyncModelFlat> OrderSyncModelFlat { get; set; }

    public DbSet<EmployeeAPIInfo> EmployeeAPIInfo { get; set; }

    public DbSet<OrderDetailsModel> OrderDetailsModel { get; set; }

    public DbSet<SalesPaymentMethods> SalesPaymentMethods { get; set; }

    public DbSet<VatReportTotalsModel> VatReportTotalsModel { get; set; }

    public DbSet<VatReportProductsListModel> VatReportProductsListModel { get; set; }

    public DbSet<DailyReportCategoryTypeSalesModel> DailyReportCategoryTypeSalesModel { get; set; }

    /// <summary>
    /// PaymentHistory is keyed and saveable, unlike the SalesOrdersRelation and due-payment sets
    /// that follow it.
    /// </summary>
    public DbSet<PaymentHistory> PaymentHistory { get; set; }

    public DbSet<SalesOrdersRelationModel> SalesOrdersRelationModel { get; set; }

    public DbSet<SalesOrdersRelationItemsModel> SalesOrdersRelationItemsModel { get; set; }

    public DbSet<ProductPurchaseReportModel> ProductPurchaseReportModel { get; set; }

    public DbSet<SalesOrderDuePaymentModel> SalesOrderDuePaymentModel { get; set; }

    public DbSet<SalesOrderDuePaymentTotalsModel> SalesOrderDuePaymentTotalsModel { get; set; }

    public DbSet<ReturnedProductsReportModel> ReturnedProductsReportModel { get; set; }

    public DbSet<RegularInvoiceProductsByClientReportModel> RegularInvoiceProductsByClientReportModel { get; set; }

    /// <summary>
    /// Reservations, ReservationClients and ReservationTables are keyed and saveable, while the
    /// reservation list, creation and plan sets after them are keyless read shapes.
    /// </summary>
    public DbSet<Reservation> Reservations { get; set; }

    public DbSet<ReservationClient> ReservationClients { get; set; }

    public DbSet<ReservationTable> ReservationTables { get; set; }

    public DbSet<ReservationTablesList> ReservationTablesList { get; set; }

    public DbSet<ReservationsList> ReservationsList { get; set; }

    public DbSet<ReservationsListFlatModel> ReservationsListFlatModel { get; set; }

    public DbSet<CreateReservationModel> CreateReservationModel { get; set; }

    public DbSet<ReservationTablePlans> ReservationTablePlans { get; set; }

    /// <summary>
    /// TransactionDetails, TransactionsItems and Transactions are all configured keyless, so
    /// despite their entity-like names they can be queried but not written through SaveChanges.
    /// </summary>
    public DbSet<TransactionDetail> TransactionDetails { get; set; }

    public DbSet<TransactionsItem> TransactionsItems { get; set; }

    public DbSet<Transactions> Transactions { get; set; }

    public DbSet<TotalModel> TotalModels { get; set; }

    /// <summary>
    /// TableTransfersLog is keyed and saveable; TableTransfersReportModels, the last set, is
    /// keyless.
    /// </summary>
    public DbSet<TableTransfersLog> TableTransfersLog { get; set; }

    public DbSet<TableTransfersReportModel> TableTransfersReportModels { get; set; }

    /// <summary>
    /// The options carry the provider and connection chosen where the context is registered, and
    /// they pass unchanged to IdentityDbContext.
    /// </summary>
    public PosDbContext(DbContextOptions options)
        : base(options)
    {
        // With NoTracking as the default, queries return detached objects, so changing one and
        // calling SaveChanges writes nothing unless it is attached or passed to Update; a single
        // query can opt back in with AsTracking.
        ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
    }

    /// <summary>
    /// EF Core calls this when it first builds the model for this context type and then reuses that
    /// model, so changes here alter the model but still need migrations to change the database.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder builder)
    {
        // Each type named from here to the end of the block becomes a keyless entity type with no
        // identity map entry that cannot be saved. A new result shape needs a line here as well as
        // its DbSet; otherwise EF Core looks for a key property by convention and model validation
        // throws when none exists.
        builder.Entity<EmployeeExpensesMobileModel>().HasNoKey();
        builder.Entity<ProductIntervalModelReport>().HasNoKey();
        builder.Entity<SalesOrderFetchModelLiveTicker>().HasNoKey();
        builder.Entity<ProductTransactionModel>().HasNoKey();
        builder.Entity<ActionValueModel>().HasNoKey();
        builder.Entity<SalesValues>().HasNoKey();
        builder.Entity<EmplooyeExpensesModel>().HasNoKey();
        builder.Entity<NameValueModel>().HasNoKey();
        builder.Entity<SalesProductValues>().HasNoKey();
        builder.Entity<TableFetchModel>().HasNoKey();
        builder.Entity<SalesOrderFetchFlatModel>().HasNoKey();
        builder.Entity<SalesOrderFetchModel>().HasNoKey();
        builder.Entity<SalesOrderItemFetchModel>().HasNoKey();
        builder.Entity<MaxNumberModel>().HasNoKey();
        builder.Entity<SalesOrderModelStatus>().HasNoKey();
        builder.Entity<MenuFetchFlatModel>().HasNoKey();
        builder.Entity<ComboFetchFlatModel>().HasNoKey();
        builder.Entity<SalesOrderPaymentItemModelReport>().HasNoKey();
        builder.Entity<SalesOrderPaymentModelReport>().HasNoKey();
        builder.Entity<ComboParentItemsFetchModel>().HasNoKey();
        builder.Entity<ProductSalesReportModel>().HasNoKey();
        builder.Entity<ProductHourlySalesReportModel>().HasNoKey();
        builder.Entity<VendorPurchasesReportModel>().HasNoKey();
        builder.Entity<VendorPurchasesItemsReportModel>().HasNoKey();
        builder.Entity<StockChangesReportModel>().HasNoKey();
        builder.Entity<StockChangesItemsReportModel>().HasNoKey();
        builder.Entity<HandoutsReportModel>().HasNoKey();
        builder.Entity<StocksReportModel>().HasNoKey();
        builder.Entity<EmployeesReportModel>().HasNoKey();
        builder.Entity<EmployeeClocktimeModel>().HasNoKey();
        builder.Entity<EmployeeData>().HasNoKey();
        builder.Entity<ProductItemStockModel>().HasNoKey();
        builder.Entity<ClockedinEmployee>().HasNoKey();
        builder.Entity<HandoutsReportTotalsModel>().HasNoKey();
        builder.Entity<SalesOrderPaymentTotalsModelReport>().HasNoKey();
        builder.Entity<VendorPurchasesReportTotalsModel>().HasNoKey();
        builder.Entity<StockGraphModel>().HasNoKey();
        builder.Entity<ProductHourlySalesGraphModel>().HasNoKey();
        builder.Entity<ProductHourlySalesGraphValues>().HasNoKey();
        builder.Entity<ProductSalesValuesReport>().HasNoKey();
        builder.Entity<ProductSalesValues>().HasNoKey();
        builder.Entity<TablePlansModel>().HasNoKey();
        builder.Entity<UsersModel>().HasNoKey();
        builder.Entity<SalesOrderReportFlat>().HasNoKey();
        builder.Entity<SalesCategoryItemModelMobile>().HasNoKey();
        builder.Entity<StockReportMobile>().HasNoKey();
        builder.Entity<StockThresholdModel>().HasNoKey();
        builder.Entity<TableOrdersMobileFlat>().HasNoKey();
        builder.Entity<SalesReportFlatMobile>().HasNoKey();
        builder.Entity<EmployeModelFlatMobile>().HasNoKey();
        builder.Entity<DeliveryReportModel>().HasNoKey();
        builder.Entity<DeliveryReportTotalsModel>().HasNoKey();
        builder.Entity<ModelInfoMobile>().HasNoKey();
        builder.Entity<ClientCardReport>().HasNoKey();
        builder.Entity<DataDirectoryPGSQL>().HasNoKey();
        builder.Entity<ProductStock>().HasNoKey();
        // ProductsBarcode is keyless here despite its entity-style name, unlike ProductsVouchers,
        // which has no HasNoKey call and stays keyed.
        builder.Entity<ProductsBarcode>().HasNoKey();
        builder.Entity<ProductsBarcodeFlatModel>().HasNoKey();
        builder.Entity<StaffOrderLimitModel>().HasNoKey();
        builder.Entity<SalesDayReportModel>().HasNoKey();
        builder.Entity<SalesByCategoryReportModel>().HasNoKey();
        builder.Entity<SalesOrderPaymentModelReportDownload>().HasNoKey();
        builder.Entity<IngredientReportModel>().HasNoKey();
        builder.Entity<ProductBetweenHoursSalesReportModel>().HasNoKey();
        builder.Entity<ProductWithStockModel>().HasNoKey();
        builder.Entity<EmployeeProductSalesModel>().HasNoKey();
        builder.Entity<DoNotPrintProductIdsModel>().HasNoKey();
        builder.Entity<ProductsVouchersModel>().HasNoKey();
        builder.Entity<MenuItemsFetchModel>().HasNoKey();
        // POSConfigurationModel has no DbSet property, but calling Entity still adds it to the
        // model as a keyless type, so it can be queried through Set<POSConfigurationModel>().
        builder.Entity<POSConfigurationModel>().HasNoKey();
        builder.Entity<SalesByMakerReportModel>().HasNoKey();
        builder.Entity<DailyReportPrintModel>().HasNoKey();
        builder.Entity<DeliveryClientReportModel>().HasNoKey();
        builder.Entity<PurchaseBookReportModel>().HasNoKey();
        builder.Entity<SalesBookReportModel>().HasNoKey();
        builder.Entity<VendorPurchaseListModel>().HasNoKey();
        builder.Entity<VendorPurchaseListTotalsModel>().HasNoKey();
        builder.Entity<ProductTransactionsResultModel>().HasNoKey();
        builder.Entity<RegularInvoiceClientsReportModel>().HasNoKey();
        builder.Entity<ClientCardTotalReport>().HasNoKey();
        builder.Entity<ProductExportModel>().HasNoKey();
        builder.Entity<ProductBetweenHoursSalesReportTotalsModel>().HasNoKey();
        builder.Entity<OrderSyncModelFlat>().HasNoKey();
        builder.Entity<EmployeeAPIInfo>().HasNoKey();
        builder.Entity<CloseOrderModel>().HasNoKey();
        builder.Entity<SalesPaymentMethods>().HasNoKey();
        builder.Entity<VatReportTotalsModel>().HasNoKey();
        builder.Entity<VatReportProductsListModel>().HasNoKey();
        builder.Entity<DailyReportCategoryTypeSalesModel>().HasNoKey();
        builder.Entity<SalesOrdersRelationModel>().HasNoKey();
        builder.Entity<SalesOrdersRelationItemsModel>().HasNoKey();
        builder.Entity<ProductPurchaseReportModel>().HasNoKey();
        builder.Entity<SalesOrderDuePaymentModel>().HasNoKey();
        builder.Entity<SalesOrderDuePaymentTotalsModel>().HasNoKey();
        builder.Entity<ReturnedProductsReportModel>().HasNoKey();
        builder.Entity<RegularInvoiceProductsByClientReportModel>().HasNoKey();
        builder.Entity<ReservationTablesList>().HasNoKey();
        builder.Entity<ReservationsList>().HasNoKey();
        builder.Entity<ReservationsListFlatModel>().HasNoKey();
        builder.Entity<CreateReservationModel>().HasNoKey();
        builder.Entity<ReservationTablePlans>().HasNoKey();
        builder.Entity<TransactionDetail>().HasNoKey();
        builder.Entity<TransactionsItem>().HasNoKey();
        builder.Entity<Transactions>().HasNoKey();
        builder.Entity<TotalModel>().HasNoKey();
        builder.Entity<TableTransfersReportModel>().HasNoKey();

        // HasData seeds these rows through migrations: EF compares them with the previous model
        // snapshot, so editing a Code, Name or Active value yields an update in the next
        // migration, and removing an entry yields a delete.
        builder.Entity<Language>()
            .HasData(new List<Language>()
            {
                new ()
                {
                    // Seed keys must be fixed literals, because a fresh Guid on each model build
                    // would make every migration see the rows as deleted and re-inserted. The
                    // three rows use codes sq, en and mk, all marked active.
                    Id = new Guid("af691079-90b9-4297-a075-3d6888fd92c8"),
                    Code = "sq", Active = true, Name = "SHQIP"
                },
                new ()
                {
                    Id = new Guid("f261b9e5-7239-46ec-8f57-a50b6870d6c2"),
                    Code = "en",
                    Active = true, Name = "English"
                },
                new ()
                {
                    Id = new Guid("06785c21-544f-4c22-a8f9-54811f7f650a"),
                    Code = "mk",
                    Active = true, Name = "македонски"
                }
            });
        // IdentityDbContext configures its user, role, claim, login and token tables here, after
        // the custom setup above, so any change to an Identity type made before this call could be
        // overwritten and belongs after it.
        base.OnModelCreating(builder);
        // Register receives the builder last, after Identity has configured its tables, so
        // whatever it adds sees the complete model.
        Extensions.ValueExtensionsTranslation.Register(builder);
    }
}
