/*
 * EF Core migration that adds a required boolean ActiveVouchers column to the PosConfiguations
 * table and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200128135111_ConfigActiveVouchers")]
    public partial class ConfigActiveVouchers : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills rows that already exist, since a non-nullable column
            // cannot be added without a value for them.
            migrationBuilder.AddColumn<bool>(
                name: "ActiveVouchers",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);

        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {

            // Rolling back discards any stored values, and reapplying Up sets every row back to
            // false.
            migrationBuilder.DropColumn(
                name: "ActiveVouchers",
                table: "PosConfiguations");

        }
    }
}
