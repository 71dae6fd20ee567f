/*
 * Entity Framework Core migration: Up adds a nullable double-precision EmployeeTip column to
 * EmployeeClockTimes, and Down drops it to undo that change.
 */
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations {
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20231109133240_HandoutsEmployeeTip")]
    public partial class HandoutsEmployeeTip : Migration {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Being nullable, the column needs no default, so rows already in the table get null.
            migrationBuilder.AddColumn<double>(
                name: "EmployeeTip",
                table: "EmployeeClockTimes",
                type: "double precision",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder) {
            // Dropping the column discards any tip values stored in it.
            migrationBuilder.DropColumn(
                name: "EmployeeTip",
                table: "EmployeeClockTimes");
        }
    }
}
