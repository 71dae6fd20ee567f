using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201223132814_AddPriceTypeAndPriceRuleToProduct")]
    public partial class AddPriceTypeAndPriceRuleToProduct : Migration
    {
    }
}
