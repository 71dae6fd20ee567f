/*
 * Adds a required boolean column PrinterNameTicket to the PosConfiguations table and removes it
 * again on rollback; Entity Framework Core runs Up when migrating forward and Down when reverting.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20260303095254_ConfigPrinterNameTicket")]
    public partial class ConfigPrinterNameTicket : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false, since a non-nullable column added to a table that already
            // has data needs a value for each row.
            migrationBuilder.AddColumn<bool>(
                name: "PrinterNameTicket",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping discards the stored flags, so running Up again resets every row to false.
            migrationBuilder.DropColumn(
                name: "PrinterNameTicket",
                table: "PosConfiguations");
        }
    }
}
