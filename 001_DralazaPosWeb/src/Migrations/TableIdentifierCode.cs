/*
 * Entity Framework Core schema migration for PosDbContext: Up adds five nullable text columns, one
 * on Tables and four on PosConfiguations, and Down drops the same five to restore the earlier
 * schema.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220602090705_TableIdentifierCode")]
    public partial class TableIdentifierCode : Migration
    {
        /// <summary>
        /// Applies the change; every new column is nullable, so existing rows in both tables stay
        /// valid and hold null until written.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "IdentifierCode",
                table: "Tables",
                type: "text",
                nullable: true);

            // The other four columns all go on PosConfiguations, with the same text type and
            // nullability as IdentifierCode.
            migrationBuilder.AddColumn<string>(
                name: "BaseUrl",
                table: "PosConfiguations",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "GenericIdentifier",
                table: "PosConfiguations",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MacId",
                table: "PosConfiguations",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "MacKey",
                table: "PosConfiguations",
                type: "text",
                nullable: true);
        }

        /// <summary>
        /// Reverts Up column by column; dropping discards any values stored in these columns, and
        /// each table name must match Up or the drop fails.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "IdentifierCode",
                table: "Tables");

            migrationBuilder.DropColumn(
                name: "BaseUrl",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "GenericIdentifier",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "MacId",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "MacKey",
                table: "PosConfiguations");
        }
    }
}
