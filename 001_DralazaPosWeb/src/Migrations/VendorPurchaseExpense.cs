/*
 * EF Core migration that adds a nullable boolean Expense column to the Documents table and drops
 * it on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20240424085615_VendorPurchaseExpense")]
    public partial class VendorPurchaseExpense : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Documents rows get null instead of needing a default.
            migrationBuilder.AddColumn<bool>(
                "Expense",
                "Documents",
                "boolean",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored Expense value.
            migrationBuilder.DropColumn("Expense", "Documents");
        }
    }
}
