using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20210120120316_AddProportionQuantity")]
    public partial class AddProportionQuantity : Migration
    {
    }
}
