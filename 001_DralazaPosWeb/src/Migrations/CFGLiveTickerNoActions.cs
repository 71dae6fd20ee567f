/*
 * An Entity Framework Core migration that adds a required boolean column, LiveTickerNoActions, to
 * the PosConfiguations table and removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20231031101745_CFGLiveTickerNoActions")]
    public partial class CFGLiveTickerNoActions : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the new column in existing rows, since a non-nullable column
            // needs a value for each of them.
            migrationBuilder.AddColumn<bool>(
                name: "LiveTickerNoActions",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any values stored in this column.
            migrationBuilder.DropColumn(
                name: "LiveTickerNoActions",
                table: "PosConfiguations");
        }
    }

}
