/*
 * Entity Framework Core migration moving the non-nullable CanCashOut flag from AspNetUsers to
 * Employees, and back on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200605145506_EmployeeManagerCashOut")]
    public partial class EmployeeManagerCashOut : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing values are dropped here and never copied to Employees.
            migrationBuilder.DropColumn(
                name: "CanCashOut",
                table: "AspNetUsers");

            // The default of false fills every existing employee row, since the column is
            // non-nullable.
            migrationBuilder.AddColumn<bool>(
                name: "CanCashOut",
                table: "Employees",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "CanCashOut",
                table: "Employees");

            // Earlier user values are not restored, so every user row gets false.
            migrationBuilder.AddColumn<bool>(
                name: "CanCashOut",
                table: "AspNetUsers",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }
    }
}
