/*
 * Entity Framework Core migration that adds a required boolean Closed column to the StockReset
 * table and removes it on rollback.
 */
namespace Dralaza.Pos.Web.Migrations {
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Dralaza.Pos.Data;

    [DbContext(typeof(PosDbContext))]
    [Migration("20200316151128_ClosedToStockReset")]
    public partial class ClosedToStockReset : Microsoft.EntityFrameworkCore.Migrations.Migration {
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Since the column is non-nullable, rows already in StockReset are filled with the
            // default, so each starts as true.
            migrationBuilder.AddColumn<bool>(
                name: "Closed",
                table: "StockReset",
                nullable: false,
                defaultValue: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder) {
            // Rolling back deletes the column along with every stored Closed value.
            migrationBuilder.DropColumn(
                name: "Closed",
                table: "StockReset");
        }
    }
}
