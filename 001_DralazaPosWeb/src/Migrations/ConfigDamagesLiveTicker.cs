/*
 * An EF Core migration that adds two non-nullable boolean columns, Damages and LiveTicker, to the
 * PosConfiguations table, and removes them again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200611110048_ConfigDamagesLiveTicker")]
    public partial class ConfigDamagesLiveTicker : Migration
    {
        /// <summary>
        /// The columns are non-nullable, so the default value is what fills them: every existing
        /// row gets false in both.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "Damages",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "LiveTicker",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        /// <summary>
        /// Drops both columns again, which discards any values stored in them.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Damages",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "LiveTicker",
                table: "PosConfiguations");
        }
    }
}
