/*
 * Entity Framework Core migration that renames the Employees column TablePlanId to
 * EmployeeTablePlanId, and renames it back on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210629132259_EmployeeTablePlanIdUpdate")]
    public partial class EmployeeTablePlanIdUpdate : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps the column's existing values.
            migrationBuilder.RenameColumn(name: "TablePlanId", table: "Employees", newName: "EmployeeTablePlanId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Mirrors Up exactly, so a rollback restores the previous column name.
            migrationBuilder.RenameColumn(name: "EmployeeTablePlanId", table: "Employees", newName: "TablePlanId");
        }
    }
}
