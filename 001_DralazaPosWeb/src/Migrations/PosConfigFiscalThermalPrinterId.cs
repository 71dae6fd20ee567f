/*
 * Adds a nullable uuid column, FiscalThermalPrinterId, to the configuration table on Up and drops
 * it on Down, so the two methods undo each other.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20220527125227_PosConfigFiscalThermalPrinterId")]
    public partial class PosConfigFiscalThermalPrinterId : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default and read null until set.
            migrationBuilder.AddColumn<Guid>(
                name: "FiscalThermalPrinterId",
                table: "PosConfiguations",
                type: "uuid",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any stored printer ids are lost; rerunning Up restores an empty column.
            migrationBuilder.DropColumn(
                name: "FiscalThermalPrinterId",
                table: "PosConfiguations");
        }
    }
}
