/*
 * Entity Framework Core migration that adds a non-null boolean FreePaymentConfirmation column to
 * the PosConfiguations table, and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    using Dralaza.Pos.Data;

    [DbContext(typeof(PosDbContext))]
    [Migration("20201109135309_ConfgiFreePaymentConfirmation")]
    public partial class ConfgiFreePaymentConfirmation : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get false, because a non-nullable column needs a value for each of
            // them.
            migrationBuilder.AddColumn<bool>(
                name: "FreePaymentConfirmation",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored flag, so a rollback loses that data.
            migrationBuilder.DropColumn(
                name: "FreePaymentConfirmation",
                table: "PosConfiguations");
        }
    }
}
