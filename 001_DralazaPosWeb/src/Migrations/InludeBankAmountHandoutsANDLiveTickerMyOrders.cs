/*
 * Adds two non-nullable boolean flags to the PosConfiguations table when applied, and removes both
 * when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200728111552_InludeBankAmountHandoutsANDLiveTickerMyOrders")]
    public partial class InludeBankAmountHandoutsANDLiveTickerMyOrders : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get true here, so bank amount handouts start out included.
            migrationBuilder.AddColumn<bool>(
                name: "IncludeBankAmountHandouts",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: true);

            // Existing rows get false here, so the live ticker for own orders starts out off.
            migrationBuilder.AddColumn<bool>(
                name: "LiveTickerMyOrders",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards whatever values were stored in them.
            migrationBuilder.DropColumn(
                name: "IncludeBankAmountHandouts",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "LiveTickerMyOrders",
                table: "PosConfiguations");
        }
    }
}
