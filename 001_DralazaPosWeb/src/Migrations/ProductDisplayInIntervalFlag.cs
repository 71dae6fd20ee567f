/*
 * Entity Framework Core migration for PosDbContext that adds a required boolean displayInInterval
 * column to the ProductHappyHour table and drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations {

    [DbContext(typeof(PosDbContext))]
    [Migration("20220303102406_ProductDisplayInIntervalFlag")]
    public partial class ProductDisplayInIntervalFlag : Migration {

        protected override void Up(MigrationBuilder migrationBuilder) {
            // The false default fills in existing rows, which a non-nullable column needs.
            migrationBuilder.AddColumn<bool>(
           "displayInInterval",
           "ProductHappyHour",
           "boolean",
           nullable: false,
           defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder) {
            // Rolling back discards every stored flag value.
            migrationBuilder.DropColumn(
            "displayInInterval", "ProductHappyHour");
        }
    }
}
