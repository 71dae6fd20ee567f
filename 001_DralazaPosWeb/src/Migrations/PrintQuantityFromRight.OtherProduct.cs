/*
 * Adds a required boolean PrintQuantityFromRight column to the Organisations table, as an Entity
 * Framework Core migration tied to PosDbContext.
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
            // The default of false fills existing organisation rows, so the non-nullable column
            // can be added to a table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "PrintQuantityFromRight",
                table: "Organisations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }
    }
}
