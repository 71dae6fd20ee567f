/*
 * Removes the DamagesLimit column from the Employees table and, when rolled back, adds it back as
 * a nullable double precision column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200129101901_EmployeeRemoveDamagesLimit")]
    public partial class EmployeeRemoveDamagesLimit : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes its stored values, and Down cannot recover them.
            migrationBuilder.DropColumn(
                name: "DamagesLimit",
                table: "Employees");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The column is nullable, so existing rows come back with null and need no default.
            migrationBuilder.AddColumn<double>(
                name: "DamagesLimit",
                table: "Employees",
                type: "double precision",
                nullable: true);
        }
    }
}
