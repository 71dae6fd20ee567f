/*
 * EF Core migration that adds a required boolean DirectOnlyFiscal column to the PosConfiguations
 * table, and drops it on rollback.
 */
#pragma warning disable format
#pragma warning disable 0105
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20211123111723_ConfigDirectOnlyFiscal")]
    public partial class ConfigDirectOnlyFiscal : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // defaultValue false gives rows that already exist a value, since the column is
            // non-nullable.
            migrationBuilder.AddColumn<bool>(
                name: "DirectOnlyFiscal",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback discards stored flags; running Up again resets every row to false.
            migrationBuilder.DropColumn(
                name: "DirectOnlyFiscal",
                table: "PosConfiguations");
        }
    }
}
