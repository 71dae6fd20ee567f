using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class AddPriceTypeAndPriceRuleToProduct : Migration
    {
    }
}
