/*
 * Adds a required boolean flag and an optional timestamp to the DisplayScreenOrderItems table, and
 * drops both when the migration is rolled back.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20250902123523_ConsolidatedColumn")]
    /// <inheritdoc />
    public partial class ConsolidatedColumn : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills this non-nullable column for rows that already exist, so
            // they meet the not-null rule.
            migrationBuilder.AddColumn<bool>(
                name: "Consolidated",
                table: "DisplayScreenOrderItems",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            // Nullable with no default, so existing rows get null here; the column stores no time
            // zone offset.
            migrationBuilder.AddColumn<DateTime>(
                name: "ConsolidatedTime",
                table: "DisplayScreenOrderItems",
                type: "timestamp without time zone",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them.
            migrationBuilder.DropColumn(
                name: "Consolidated",
                table: "DisplayScreenOrderItems");

            migrationBuilder.DropColumn(
                name: "ConsolidatedTime",
                table: "DisplayScreenOrderItems");
        }
    }
}
