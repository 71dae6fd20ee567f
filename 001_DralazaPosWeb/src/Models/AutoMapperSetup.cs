/*
 * Registers the AutoMapper maps between persistence entities and the web models, report types
 * included, in one profile. Most pairs call ReverseMap, so one registration covers both entity to
 * model and model to entity, while the report part maps near the end go only from entity to model.
 * A few maps ignore members, so mapping leaves those members unassigned.
 */
using AutoMapper;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Entities.Reports;
using System.Linq.Expressions;
using SalesReportModel = Dralaza.Pos.Web.Models.Reports.SalesReportModel;
using SalesReportItemModel = Dralaza.Pos.Web.Models.Reports.SalesReportItemModel;
using SalesReportItemProductModel = Dralaza.Pos.Web.Models.Reports.SalesReportItemProductModel;
using StockChangeReportModel = Dralaza.Pos.Web.Models.Reports.StockChangeReportModel;
using StockChangeReportItemModel = Dralaza.Pos.Web.Models.Reports.StockChangeReportItemModel;
using StockReportModel = Dralaza.Pos.Web.Models.Reports.StockReportModel;
using StockReportItemModel = Dralaza.Pos.Web.Models.Reports.StockReportItemModel;
using ClockTimeReportModel = Dralaza.Pos.Web.Models.Reports.ClockTimeReportModel;
using ClockTimeReportItemModel = Dralaza.Pos.Web.Models.Reports.ClockTimeReportItemModel;
using CashSalesReportModel = Dralaza.Pos.Web.Models.Reports.CashSalesReportModel;
using CashSalesReportItemModel = Dralaza.Pos.Web.Models.Reports.CashSalesReportItemModel;
using EmployeeReportModel = Dralaza.Pos.Web.Models.Reports.EmployeeReportModel;

namespace Dralaza.Pos.Web.Models;

public class AutoMapperSetup : Profile
{
    /// <summary>
    /// Every map is declared here, since a Profile's maps come from the calls made while it is
    /// constructed.
    /// </summary>
    public AutoMapperSetup()
    {
        // Password, PosValue and PosId exist on UserModel but are skipped when mapping from a
        // User, so this map does not fill them; ReverseMap adds the UserModel to User direction.
        CreateMap<User, UserModel>()
            .ForMember(e => e.Password, options => options.Ignore())
            .ForMember(e => e.PosValue, options => options.Ignore())
            .ForMember(e => e.PosId, options => options.Ignore())
            .ReverseMap();
        // NormalizedUserName on User is left unassigned when a UserModel is mapped onto it, so a
        // value already on an existing User object is kept by this map.
        CreateMap<UserModel, User>()
            .ForMember(e => e.NormalizedUserName, options => options.Ignore())
            .ReverseMap();
        CreateMap<Vat, VatModel>()
            .ReverseMap();
        CreateMap<Menu, MenuModel>()
            .ReverseMap();
        // Menu stays unassigned when mapping a MenuItem, so the nested MenuModel is not built from
        // the entity.
        CreateMap<MenuItem, MenuItemModel>()
            .ForMember(x => x.Menu, opt => opt.Ignore())
            .ReverseMap();
        CreateMap<Product, ProductModel>()
            .ReverseMap();
        CreateMap<ProductCategory, ProductCategoryModel>()
            .ReverseMap();
        CreateMap<ProductCategoryPrinter, ProductCategoryPrinterModel>()
            .ReverseMap();
        CreateMap<ProductItem, ProductItemModel>()
            .ReverseMap();
        CreateMap<ProductAddon, ProductAddonModel>()
            .ReverseMap();
        CreateMap<Vendor, VendorModel>()
            .ReverseMap();
        CreateMap<Printer, PrinterModel>()
            .ReverseMap();
        CreateMap<Employee, EmployeeModel>()
            .ReverseMap();
        CreateMap<TablePlan, TablePlanModel>()
            .ReverseMap();
        CreateMap<Document, DocumentModel>()
            .ReverseMap();
        CreateMap<DocumentItem, DocumentItemModel>()
            .ReverseMap();
        CreateMap<Stock, StockModel>()
            .ReverseMap();
        CreateMap<EmployeeClockTime, EmployeeClockTimeModel>()
            .ReverseMap();
        CreateMap<ProductUnit, ProductUnitModel>()
            .ReverseMap();
        CreateMap<PosConfiguration, PosConfigurationModel>()
            .ReverseMap();
        CreateMap<Stock, StockModel>()
            .ReverseMap();
        // Report entities come from Dralaza.Pos.Entities.Reports, and their models come from the
        // Web.Models.Reports aliases declared above.
        CreateMap<SalesReport, SalesReportModel>()
            .ReverseMap();
        CreateMap<SalesReportItem, SalesReportItemModel>()
            .ReverseMap();
        CreateMap<SalesReportItemProduct, SalesReportItemProductModel>()
            .ReverseMap();
        CreateMap<StockChangeReport, StockChangeReportModel>()
            .ReverseMap();
        CreateMap<StockChangeReportItem, StockChangeReportItemModel>()
            .ReverseMap();
        CreateMap<StockReport, StockReportModel>()
            .ReverseMap();
        CreateMap<StockReportItem, StockReportItemModel>()
            .ReverseMap();
        CreateMap<ClockTimeReport, ClockTimeReportModel>()
            .ReverseMap();
        CreateMap<ClockTimeReportItem, ClockTimeReportItemModel>()
            .ReverseMap();
        CreateMap<ProductCategoryPrinter, ProductCategoryPrinterModel>()
            .ReverseMap();
        CreateMap<UserRole, UserRoleModel>()
            .ReverseMap();
        CreateMap<Role, RoleModel>()
            .ReverseMap();
        CreateMap<CashSalesReport, CashSalesReportModel>()
            .ReverseMap();
        CreateMap<CashSalesReportItem, CashSalesReportItemModel>()
            .ReverseMap();
        // The Audit and AuditEvent pairs map the per-field records and the events that hold them,
        // in both directions.
        CreateMap<Audit, AuditModel>()
            .ReverseMap();
        CreateMap<AuditEvent, AuditEventModel>()
            .ReverseMap();
        CreateMap<EmployeeReport, EmployeeReportModel>()
            .ReverseMap();
        // The report parts that the report maps above carry.
        CreateMap<EmployeeReportItem, Web.Models.Reports.EmployeeReportItemModel>();
        // StockChangeReportItemProduct maps onto StockChangeItemReportProductModel, a name with
        // the words in a different order. These report part maps have no ReverseMap, so they
        // convert only from entity to model.
        CreateMap<StockChangeReportItemProduct, Web.Models.Reports.StockChangeItemReportProductModel>();
        CreateMap<ProductSalesReport, Web.Models.Reports.ProductSalesReportModel>();
        CreateMap<ProductSalesReportItem, Web.Models.Reports.ProductSalesReportItemModel>();
        CreateMap<PurchasesReport, Web.Models.Reports.PurchasesReportModel>();
        CreateMap<PurchasesReportItem, Web.Models.Reports.PurchasesReportItemModel>();
        CreateMap<PurchasesReportItemProduct, Web.Models.Reports.PurchasesReportItemProductModel>();
        CreateMap<Bank, BankModel>()
            .ReverseMap();
        CreateMap<EmployeeLogin, EmployeeLoginModel>()
            .ReverseMap();
        CreateMap<DeliveryClient, DeliveryClientModel>()
            .ReverseMap();
        CreateMap<SalesOrderClose, SalesOrderCloseModel>()
            .ReverseMap();
        CreateMap<Table, TableModel>()
            .ReverseMap();
        // This pair is declared with the model first, but ReverseMap still gives both directions,
        // so InvoiceClient to InvoiceClientModel is available too.
        CreateMap<InvoiceClientModel, InvoiceClient>()
            .ReverseMap();
    }
}
