/*
 * Entity Framework Core migration that adds an optional card payment fee column to the POS
 * configuration table and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20241001111928_ConfigCardPeymentFee")]
    public partial class ConfigCardPeymentFee : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing configuration rows need no default value and read as having no
            // fee set.
            migrationBuilder.AddColumn<double>(
                name: "CardPaymentFee",
                table: "PosConfiguations",
                type: "double precision",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback deletes the column and any fee values stored in it.
            migrationBuilder.DropColumn(
                name: "CardPaymentFee",
                table: "PosConfiguations");
        }
    }
}
