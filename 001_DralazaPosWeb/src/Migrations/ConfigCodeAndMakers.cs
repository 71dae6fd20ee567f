/*
 * EF Core migration that adds a required boolean column to the PosConfiguations table in Up and
 * drops it again in Down, so the two methods mirror each other.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200520131306_ConfigCodeAndMakers")]
    public partial class ConfigCodeAndMakers : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills existing rows, letting a non-nullable column be added to a
            // table that already has data.
            migrationBuilder.AddColumn<bool>(
                name: "CodeAndMakers",
                table: "PosConfiguations",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored value of this column.
            migrationBuilder.DropColumn(
                name: "CodeAndMakers",
                table: "PosConfiguations");
        }
    }
}
