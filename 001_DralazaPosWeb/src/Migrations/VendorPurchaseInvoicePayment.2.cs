using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210114133749_VendorPurchaseInvoicePayment")]
    public partial class VendorPurchaseInvoicePayment : Migration
    {
    }
}
