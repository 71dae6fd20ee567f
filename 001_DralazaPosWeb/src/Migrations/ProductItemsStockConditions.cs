/*
 * Extends the ProductItems table with three required boolean stock flags (delivery, in-house and
 * take-away) and removes them again on rollback. The attributes bind this migration to
 * PosDbContext and give it the identifier that the migration history uses to order and track it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20230508152008_ProductItemsStockConditions")]
    public partial class ProductItemsStockConditions : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each new column is non-nullable, so rows already in ProductItems need a value. The
            // default of true fills it for all three flags.
            migrationBuilder.AddColumn<bool>(
                name: "StockDelivery",
                table: "ProductItems",
                type: "boolean",
                nullable: false,
                defaultValue: true);

            migrationBuilder.AddColumn<bool>(
                name: "StockInHouse",
                table: "ProductItems",
                type: "boolean",
                nullable: false,
                defaultValue: true);

            migrationBuilder.AddColumn<bool>(
                name: "StockTakeAway",
                table: "ProductItems",
                type: "boolean",
                nullable: false,
                defaultValue: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops all three columns with their stored values, so any flag set to
            // false is lost.
            migrationBuilder.DropColumn(
                name: "StockDelivery",
                table: "ProductItems");

            migrationBuilder.DropColumn(
                name: "StockInHouse",
                table: "ProductItems");

            migrationBuilder.DropColumn(
                name: "StockTakeAway",
                table: "ProductItems");
        }
    }
}
