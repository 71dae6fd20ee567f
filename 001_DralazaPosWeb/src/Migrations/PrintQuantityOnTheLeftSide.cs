/*
 * Replaces one boolean column on the PosConfiguations table with another in Up, and Down restores
 * the old column; the attributes tie it to PosDbContext and its migration id.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200806144143_PrintQuantityOnTheLeftSide")]
    public partial class PrintQuantityOnTheLeftSide : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No values are copied between the columns, so after Up every existing row reads false
            // whatever PrintQuantityFromRight held.
            migrationBuilder.DropColumn(
                name: "PrintQuantityFromRight",
                table: "PosConfiguations");

            migrationBuilder.AddColumn<bool>(
                name: "PrintQuantityOnTheLeftSide",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PrintQuantityOnTheLeftSide",
                table: "PosConfiguations");

            // Down likewise recreates the old column as false for every row, naming the store type
            // "boolean" explicitly.
            migrationBuilder.AddColumn<bool>(
                name: "PrintQuantityFromRight",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }
    }
}
