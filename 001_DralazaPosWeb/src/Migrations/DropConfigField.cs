/*
 * Removes the optional printer reference from the configuration table and can restore it. Up drops
 * the foreign key, its index and then the column, and Down rebuilds them in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Data.PosDbContext))]
    [Migration("20220530130514_DropConfigField")]
    public partial class DropConfigField : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The constraint and its index depend on the column, so they are dropped before the
            // column itself.
            migrationBuilder.DropForeignKey(
                name: "FK_PosConfiguations_Printers_FiscalThermalPrinterId",
                table: "PosConfiguations");

            migrationBuilder.DropIndex(
                name: "IX_PosConfiguations_FiscalThermalPrinterId",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "FiscalThermalPrinterId",
                table: "PosConfiguations");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column comes back nullable and holds null in every row, because Up discarded its
            // values.
            migrationBuilder.AddColumn<Guid>(
                name: "FiscalThermalPrinterId",
                table: "PosConfiguations",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_PosConfiguations_FiscalThermalPrinterId",
                table: "PosConfiguations",
                column: "FiscalThermalPrinterId");

            // The key is added last because it needs the column. Restrict blocks deleting a
            // printer while any configuration still references it.
            migrationBuilder.AddForeignKey(
                name: "FK_PosConfiguations_Printers_FiscalThermalPrinterId",
                table: "PosConfiguations",
                column: "FiscalThermalPrinterId",
                principalTable: "Printers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }
    }
}
