/*
 * Entity Framework Core migration that adds a nullable double column LastQuantity to the
 * StockChangeItems table and removes it again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20200225144032_StockChangeItemLastQuantity")]
    public partial class StockChangeItemLastQuantity : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get null and need no default value.
            migrationBuilder.AddColumn<double>(
                name: "LastQuantity",
                table: "StockChangeItems",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "LastQuantity",
                table: "StockChangeItems");
        }
    }
}
