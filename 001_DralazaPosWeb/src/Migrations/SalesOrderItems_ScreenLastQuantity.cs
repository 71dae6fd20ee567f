/*
 * Adds a nullable double precision ScreenLastQuantity column to the DocumentItems table for
 * PosDbContext, and Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
  [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
  [Migration("20210201124118_SalesOrderItems_ScreenLastQuantity")]
  public partial class SalesOrderItems_ScreenLastQuantity : Microsoft.EntityFrameworkCore.Migrations.Migration
  {
    protected override void Up(MigrationBuilder migrationBuilder)
    {
      // Being nullable lets existing rows take null without a default value.
      migrationBuilder.AddColumn<double>(
          name: "ScreenLastQuantity",
          table: "DocumentItems",
          type: "double precision",
          nullable: true);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
      // Dropping the column also discards any values stored in it.
      migrationBuilder.DropColumn(
          name: "ScreenLastQuantity",
          table: "DocumentItems");
    }
  }
}
