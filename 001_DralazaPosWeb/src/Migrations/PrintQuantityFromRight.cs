/*
 * Adds a non-nullable boolean PrintQuantityFromRight column to the PosConfiguations table through
 * an Entity Framework Core migration, and Down removes it again to undo Up.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200806081426_PrintQuantityFromRight")]
    public partial class PrintQuantityFromRight : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills existing rows, which a non-nullable column needs when it is
            // added.
            migrationBuilder.AddColumn<bool>(
                name: "PrintQuantityFromRight",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored value, so undoing and reapplying leaves
            // all rows false.
            migrationBuilder.DropColumn(
                name: "PrintQuantityFromRight",
                table: "PosConfiguations");
        }
    }
}
