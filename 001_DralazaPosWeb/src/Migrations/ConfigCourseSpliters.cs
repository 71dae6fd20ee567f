/*
 * An Entity Framework Core migration for PosDbContext that adds a required boolean column
 * CourseSpliters to the PosConfiguations table when applied and drops it when reverted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20231218132017_ConfigCourseSpliters")]
    public partial class ConfigCourseSpliters : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of false fills it in existing rows and
            // lets the column be added to a table that already holds data.
            migrationBuilder.AddColumn<bool>(
                name: "CourseSpliters",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so applying Up again resets every
            // row to false.
            migrationBuilder.DropColumn(
                name: "CourseSpliters",
                table: "PosConfiguations");
        }
    }
}
