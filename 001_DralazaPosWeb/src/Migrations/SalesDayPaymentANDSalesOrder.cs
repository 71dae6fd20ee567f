/*
 * Adds two nullable date-time columns, SalesDay and SalesOrder_SalesDay, to the Documents table,
 * and removes both again when the migration is rolled back.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200206144611_SalesDayPaymentANDSalesOrder")]
    public partial class SalesDayPaymentANDSalesOrder : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Documents stay valid without a value for the new
            // column.
            migrationBuilder.AddColumn<DateTime>("SalesDay", "Documents", nullable: true);
            migrationBuilder.AddColumn<DateTime>("SalesOrder_SalesDay", "Documents", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any dates stored in them since the upgrade.
            migrationBuilder.DropColumn("SalesDay", "Documents");
            migrationBuilder.DropColumn("SalesOrder_SalesDay", "Documents");
        }
    }
}
