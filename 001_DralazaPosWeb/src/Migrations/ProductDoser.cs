/*
 * Adds a nullable floating-point Doser column to the Products table in Up, and Down removes it
 * again so the schema returns to its earlier state.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200608130033_ProductDoser")]
    public partial class ProductDoser : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Being nullable lets existing rows take null without a default value.
            migrationBuilder.AddColumn<double>("Doser", "Products", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn("Doser", "Products");
        }
    }
}
