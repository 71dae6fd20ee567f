/*
 * An Entity Framework Core migration that adds a required double column, PropotionQuantity, to
 * DisplayScreenOrderItems, and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210120120316_AddProportionQuantity")]
    public partial class AddProportionQuantity : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the default of 1.0 is what fills every row that
            // already exists.
            migrationBuilder.AddColumn<double>(
                name: "PropotionQuantity",
                table: "DisplayScreenOrderItems",
                nullable: false,
                defaultValue: 1.0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column deletes every stored value, so a later Up gives all rows 1.0
            // again.
            migrationBuilder.DropColumn(
                name: "PropotionQuantity",
                table: "DisplayScreenOrderItems");
        }
    }
}
