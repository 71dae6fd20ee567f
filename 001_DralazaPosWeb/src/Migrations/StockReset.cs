/*
 * Entity Framework Core migration for PosDbContext that adds a nullable boolean IsStockReset
 * column to Documents on Up and drops it on Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200221103812_StockReset")]
    public partial class StockReset : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable and has no default, existing Documents rows get null.
            migrationBuilder.AddColumn<bool>(
                name: "IsStockReset",
                table: "Documents",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values stored in the column.
            migrationBuilder.DropColumn(
                name: "IsStockReset",
                table: "Documents");
        }
    }
}
