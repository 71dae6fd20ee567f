/*
 * An EF Core migration for PosDbContext: Up adds the boolean column AdminConfirmAppClose to
 * PosConfiguations, and Down drops it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200228105322_ConfigCloseAppConfirm")]
    public partial class ConfigCloseAppConfirm : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need the default false to be migrated.
            migrationBuilder.AddColumn<bool>(
                name: "AdminConfirmAppClose",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any stored values in the column are lost here.
            migrationBuilder.DropColumn(
                name: "AdminConfirmAppClose",
                table: "PosConfiguations");
        }
    }
}
