/*
 * Entity Framework Core migration that reshapes the Products table: Up drops the WithTimer flag
 * and adds a nullable PriceRule column stored as PostgreSQL jsonb plus a required integer
 * PriceType, while Down reverses both steps.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201223132814_AddPriceTypeAndPriceRuleToProduct")]
    public partial class AddPriceTypeAndPriceRuleToProduct : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping WithTimer discards its stored values, so the column Down recreates cannot
            // bring them back.
            migrationBuilder.DropColumn(
                name: "WithTimer",
                table: "Products");

            migrationBuilder.AddColumn<string>(
                name: "PriceRule",
                table: "Products",
                type: "jsonb",
                nullable: true);

            // The default of 0 fills PriceType for rows that already exist, since a non-nullable
            // column needs a value for each of them.
            migrationBuilder.AddColumn<int>(
                name: "PriceType",
                table: "Products",
                nullable: false,
                defaultValue: 0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "PriceRule",
                table: "Products");

            migrationBuilder.DropColumn(
                name: "PriceType",
                table: "Products");

            // Every row gets WithTimer false here, whatever it held before Up ran.
            migrationBuilder.AddColumn<bool>(
                name: "WithTimer",
                table: "Products",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }
    }
}
