/*
 * EF Core migration on PosDbContext that adds a required boolean OnlyFiscal column to
 * PosConfiguations, and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201217104934_ConfigOnlyFsical")]
    public partial class ConfigOnlyFsical : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills rows already present, which the non-nullable column
            // requires.
            migrationBuilder.AddColumn<bool>(
                name: "OnlyFiscal",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback discards any stored OnlyFiscal values.
            migrationBuilder.DropColumn(
                name: "OnlyFiscal",
                table: "PosConfiguations");
        }
    }
}
