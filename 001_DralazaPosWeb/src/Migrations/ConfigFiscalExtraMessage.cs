/*
 * An Entity Framework Core migration that adds an optional text column, FiscalExtraMessage, to the
 * PosConfiguations table when applied, and removes it again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20240515111629_ConfigFiscalExtraMessage")]
    public partial class ConfigFiscalExtraMessage : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing configuration rows need no default value and read as null
            // after the upgrade.
            migrationBuilder.AddColumn<string>(
                name: "FiscalExtraMessage",
                table: "PosConfiguations",
                type: "text",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any messages already stored in it.
            migrationBuilder.DropColumn(
                name: "FiscalExtraMessage",
                table: "PosConfiguations");
        }
    }
}
