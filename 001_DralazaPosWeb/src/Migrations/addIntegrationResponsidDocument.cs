/*
 * Entity Framework Core migration: Up adds a nullable string column IntegrationResponseId to
 * Documents, and Down removes it.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200701081253_addIntegrationResponsidDocument")]
    public partial class addIntegrationResponsidDocument : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The eighth positional argument sets nullable to true and no default is given, so
            // existing rows get NULL.
            migrationBuilder.AddColumn<string>("IntegrationResponseId", "Documents", null, null, null, false, null, true, null, null, null, null, null, null, null, null, null);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any values stored in it.
            migrationBuilder.DropColumn("IntegrationResponseId", "Documents", null);
        }
    }
}
