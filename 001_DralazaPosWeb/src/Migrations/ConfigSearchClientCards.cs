/*
 * Schema migration for PosDbContext: Up adds a non-nullable boolean SearchClientCards column to
 * PosConfiguations, and Down removes it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220310094737_ConfigSearchClientCards")]
    public partial class ConfigSearchClientCards : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills existing rows, which a non-nullable column added to a
            // populated table requires.
            migrationBuilder.AddColumn<bool>(
                name: "SearchClientCards",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "SearchClientCards",
                table: "PosConfiguations");
        }
    }
}
