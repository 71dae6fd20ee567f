/*
 * Entity Framework Core migration that adds a nullable text column SwintoAuthBaseUrl to the
 * PosConfiguations table in Up and drops it in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220622131949_SwintoAuthUrl")]
    public partial class SwintoAuthUrl : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows get the column without needing a default value; they hold
            // null until set.
            migrationBuilder.AddColumn<string>(
                name: "SwintoAuthBaseUrl",
                table: "PosConfiguations",
                type: "text",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards its stored values, so reapplying Up restores it empty.
            migrationBuilder.DropColumn(
                name: "SwintoAuthBaseUrl",
                table: "PosConfiguations");
        }
    }
}
