/*
 * An Entity Framework Core migration for PosDbContext: Up adds a required boolean WithTimer column
 * to Products, and Down removes it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201221144025_ProductWithTimer")]
    public partial class ProductWithTimer : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, the false default fills it in for rows that
            // already exist.
            migrationBuilder.AddColumn<bool>(
                "WithTimer",
                "Products",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any stored WithTimer values.
            migrationBuilder.DropColumn(
                "WithTimer",
                "Products");
        }
    }
}
