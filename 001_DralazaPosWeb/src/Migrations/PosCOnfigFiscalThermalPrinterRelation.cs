/*
 * Links POS configuration rows to printers: Up indexes FiscalThermalPrinterId in PosConfiguations
 * and makes it a foreign key to Printers.Id, and Down removes both in reverse order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20220527131014_PosCOnfigFiscalThermalPrinterRelation")]
    public partial class PosCOnfigFiscalThermalPrinterRelation : Migration
    {
        /// <summary>
        /// The column is not created here, so it must already exist in PosConfiguations when this
        /// runs.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateIndex(
                name: "IX_PosConfiguations_FiscalThermalPrinterId",
                table: "PosConfiguations",
                column: "FiscalThermalPrinterId");

            // With Restrict, deleting a printer that any configuration still references fails
            // rather than cascading or clearing the column.
            migrationBuilder.AddForeignKey(
                name: "FK_PosConfiguations_Printers_FiscalThermalPrinterId",
                table: "PosConfiguations",
                column: "FiscalThermalPrinterId",
                principalTable: "Printers",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The foreign key is dropped before the index, the reverse of the order Up created
            // them.
            migrationBuilder.DropForeignKey(
                name: "FK_PosConfiguations_Printers_FiscalThermalPrinterId",
                table: "PosConfiguations");

            migrationBuilder.DropIndex(
                name: "IX_PosConfiguations_FiscalThermalPrinterId",
                table: "PosConfiguations");
        }
    }
}
