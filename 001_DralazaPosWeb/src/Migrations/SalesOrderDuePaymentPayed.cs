/*
 * Entity Framework Core migration that adds a nullable double-precision DuePaymentPayed column to
 * the PostgreSQL Documents table, and removes it when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20230928115737_SalesOrderDuePaymentPayed")]
    public partial class SalesOrderDuePaymentPayed : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Documents get null here and need no default value.
            migrationBuilder.AddColumn<double>(
                name: "DuePaymentPayed",
                table: "Documents",
                type: "double precision",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up, and any values stored in the column are lost.
            migrationBuilder.DropColumn(
                name: "DuePaymentPayed",
                table: "Documents");
        }
    }
}
