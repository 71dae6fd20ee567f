/*
 * Entity Framework Core migration for PosDbContext that adds a required boolean MobileHideTotal
 * column to the PosConfiguations table in Up and removes it again in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20240109100628_ConfigMobileHideTotal")]
    public partial class ConfigMobileHideTotal : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable, so existing rows need a value; defaultValue gives each
            // of them false.
            migrationBuilder.AddColumn<bool>(
                name: "MobileHideTotal",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it, so rolling back and
            // reapplying resets all rows to false.
            migrationBuilder.DropColumn(
                name: "MobileHideTotal",
                table: "PosConfiguations");
        }
    }
}
