/*
 * EF Core schema migration that adds two nullable floating-point amount columns to the
 * EmployeeClockTimes table; Up applies the change and Down reverses it by dropping both columns.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220715114706_PayseraSwintoAmountClockTime")]
    public partial class PayseraSwintoAmountClockTime : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing clock-time rows need no default value and hold null in the new
            // column.
            migrationBuilder.AddColumn<double>(
                name: "PayseraAmount",
                table: "EmployeeClockTimes",
                type: "double precision",
                nullable: true);

            migrationBuilder.AddColumn<double>(
                name: "SwintoAmount",
                table: "EmployeeClockTimes",
                type: "double precision",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any amounts stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "PayseraAmount",
                table: "EmployeeClockTimes");

            migrationBuilder.DropColumn(
                name: "SwintoAmount",
                table: "EmployeeClockTimes");
        }
    }
}
