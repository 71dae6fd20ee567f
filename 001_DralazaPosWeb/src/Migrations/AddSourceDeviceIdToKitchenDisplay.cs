/*
 * An Entity Framework Core migration that adds a nullable text SourceDeviceId column to
 * DisplayScreenOrderItems, and drops it on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20230612121617_AddSourceDeviceIdToKitchenDisplay")]
    public partial class AddSourceDeviceIdToKitchenDisplay : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows stay valid with no value supplied.
            migrationBuilder.AddColumn<string>(
                name: "SourceDeviceId",
                table: "DisplayScreenOrderItems",
                type: "text",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every SourceDeviceId value stored since Up ran.
            migrationBuilder.DropColumn(
                name: "SourceDeviceId",
                table: "DisplayScreenOrderItems");
        }
    }
}
