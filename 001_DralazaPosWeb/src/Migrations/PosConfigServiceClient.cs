/*
 * Entity Framework Core migration for the PosDbContext model: Up adds a "ServiceClient" boolean
 * column to "PosConfiguations", and Down removes it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210214174506_PosConfigServiceClient")]
    public partial class PosConfigServiceClient : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so the false default fills every existing row as the
            // column is added.
            migrationBuilder.AddColumn<bool>(
                name: "ServiceClient",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
            
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any ServiceClient values already stored.
            migrationBuilder.DropColumn(
                name: "ServiceClient",
                table: "PosConfiguations");
            
        }
    }
}
