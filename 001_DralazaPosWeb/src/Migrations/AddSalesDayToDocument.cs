/*
 * Entity Framework Core migration for PosDbContext that removes the SalesOrder_SalesDay column
 * from the Documents table, and puts it back when rolled back.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200312143133_AddSalesDayToDocument")]
    public partial class AddSalesDayToDocument : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn(
                name: "SalesOrder_SalesDay",
                table: "Documents");
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Recreated as nullable so existing rows need no default, but the values dropped by Up
            // are not restored.
            migrationBuilder.AddColumn<DateTime>(
                name: "SalesOrder_SalesDay",
                table: "Documents",
                type: "timestamp without time zone",
                nullable: true);
        }
    }
}
