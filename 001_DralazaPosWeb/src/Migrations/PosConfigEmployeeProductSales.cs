/*
 * Entity Framework Core migration that adds a non-nullable boolean column to the PosConfiguations
 * table and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220519093936_PosConfigEmployeeProductSales")]
    public partial class PosConfigEmployeeProductSales : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the new non-nullable column for existing rows, so the
            // migration can apply to a table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "EmployeeClocktimeProductSales",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored value, so rolling back loses these
            // settings.
            migrationBuilder.DropColumn(
                name: "EmployeeClocktimeProductSales",
                table: "PosConfiguations");
        }
    }
}
