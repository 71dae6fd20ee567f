/*
 * Adds a nullable Guid EmployeeId column to the StockChangeItems table when applied, and removes
 * it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
using System;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200316093714_StockChangeItemEmployeeId")]
    public partial class StockChangeItemEmployeeId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table stay valid without a value.
            migrationBuilder.AddColumn<Guid>(
                name: "EmployeeId",
                table: "StockChangeItems",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any employee ids stored in this column.
            migrationBuilder.DropColumn(
                name: "EmployeeId",
                table: "StockChangeItems");
        }
    }
}
