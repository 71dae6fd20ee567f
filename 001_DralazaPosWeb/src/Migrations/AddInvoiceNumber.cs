/*
 * Schema migration for the PosDbContext database that adds a nullable integer RegularInvoiceNumber
 * column to the Documents table, with Down reversing it.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20210209131856_AddInvoiceNumber")]
    public partial class AddInvoiceNumber : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable lets existing Documents rows take the column without a default value, so
            // they hold null afterward.
            migrationBuilder.AddColumn<int>(
                name: "RegularInvoiceNumber",
                table: "Documents",
                type: "integer",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any numbers stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "RegularInvoiceNumber",
                table: "Documents");
        }

        public AddInvoiceNumber()
        {
        }
    }
}
