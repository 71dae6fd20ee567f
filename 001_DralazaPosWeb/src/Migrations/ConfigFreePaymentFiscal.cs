/*
 * EF Core migration that adds a required boolean FreePaymentWithFiscal column to PosConfiguations
 * when applied and removes it when reverted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20250513125522_ConfigFreePaymentFiscal")]
    public partial class ConfigFreePaymentFiscal : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of false is what existing rows receive.
            migrationBuilder.AddColumn<bool>(
                name: "FreePaymentWithFiscal",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting discards every stored value, and a later Up resets all rows to false.
            migrationBuilder.DropColumn(
                name: "FreePaymentWithFiscal",
                table: "PosConfiguations");
        }
    }
}
