using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201109135309_ConfgiFreePaymentConfirmation")]
    public partial class ConfgiFreePaymentConfirmation : Migration
    {
    }
}
