/*
 * Entity Framework Core migration whose Up adds a nullable double-precision DuePaymentAmount
 * column to EmployeeClockTimes and whose Down drops it again.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using NpgsqlTypes;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20230925131115_EmployeeClocktimesDuePaymentAmount")]
    public partial class EmployeeClocktimesDuePaymentAmount : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing clock-time rows need no default and read as null.
            migrationBuilder.AddColumn<double>(
                name: "DuePaymentAmount",
                table: "EmployeeClockTimes",
                type: "double precision",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any amounts stored in this column.
            migrationBuilder.DropColumn(
                name: "DuePaymentAmount",
                table: "EmployeeClockTimes");
        }
    }
}
