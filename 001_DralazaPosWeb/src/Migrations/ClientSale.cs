/*
 * Entity Framework Core migration that adds a nullable double column named Sale to the Clients
 * table, and drops it again when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    // ReSharper disable once InconsistentNaming
    [Migration("20200212140734_ClientSale")]
    public partial class ClientSale : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in Clients get null and need no default value.
            migrationBuilder.AddColumn<double>(
                "Sale",
                "Clients",
                nullable: true);


        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up, which discards any Sale values stored since.
            migrationBuilder.DropColumn(
                "Sale",
                "Clients");


        }
    }
}
