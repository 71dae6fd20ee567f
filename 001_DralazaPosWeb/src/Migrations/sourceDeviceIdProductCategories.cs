/*
 * Adds a nullable text column SourceDeviceId to the ProductCategoryDisplays table on Up and
 * removes it on Down; the Migration attribute's identifier sets where this step falls among the
 * other migrations.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20230605125509_sourceDeviceIdProductCategories")]
    public partial class sourceDeviceIdProductCategories : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows simply get null, so no default value
            // is needed.
            migrationBuilder.AddColumn<string>(
                name: "SourceDeviceId",
                table: "ProductCategoryDisplays",
                type: "text",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back deletes any SourceDeviceId values already stored.
            migrationBuilder.DropColumn(
                name: "SourceDeviceId",
                table: "ProductCategoryDisplays");
        }
    }
}
