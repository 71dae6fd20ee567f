/*
 * Entity Framework Core migration that adds a nullable boolean HappyHourFlag column to
 * DocumentItems and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200311093523_SalesOrderItemHappyHourFlag")]
    public partial class SalesOrderItemHappyHourFlag : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable with no default, so existing rows get null.
            migrationBuilder.AddColumn<bool>(
                name: "HappyHourFlag",
                table: "DocumentItems",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored flag value.
            migrationBuilder.DropColumn(
                name: "HappyHourFlag",
                table: "DocumentItems");
        }
    }
}
