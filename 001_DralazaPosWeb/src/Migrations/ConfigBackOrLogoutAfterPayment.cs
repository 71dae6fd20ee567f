/*
 * Entity Framework Core migration that adds two non-nullable boolean columns to the
 * PosConfiguations table and removes them again on rollback. Up and Down touch the same two column
 * names, so they undo each other.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201005161952_ConfigBackOrLogoutAfterPayment")]
    public partial class ConfigBackOrLogoutAfterPayment : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false gives every existing row a value, which a non-nullable column
            // needs when added to a table that already has rows.
            migrationBuilder.AddColumn<bool>(
                name: "BackToTablesAfterPayment",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "LogoutAfterPayment",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards whatever values were stored in them; rolling forward
            // again brings them back as false.
            migrationBuilder.DropColumn(
                name: "BackToTablesAfterPayment",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "LogoutAfterPayment",
                table: "PosConfiguations");
        }
    }
}
