/*
 * Entity Framework Core schema migration that removes five columns from the Makers table in Up and
 * recreates them in Down, so the change can be applied or rolled back against the PosDbContext
 * database.
 */
#region Imports

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Dralaza.Pos.Data;

#endregion;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200521115617_MakerRemoveSomeFields")]
    public partial class MakerRemoveSomeFields : Migration
    {
        /// <summary>
        /// Drops each column in turn; any values stored in them are deleted with the column, so
        /// Down cannot bring them back.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "Address",
                table: "Makers");

            migrationBuilder.DropColumn(
                name: "BusinessNumber",
                table: "Makers");

            migrationBuilder.DropColumn(
                name: "ContactPerson",
                table: "Makers");

            migrationBuilder.DropColumn(
                name: "FiscalNumber",
                table: "Makers");

            migrationBuilder.DropColumn(
                name: "Website",
                table: "Makers");
        }

        /// <summary>
        /// Re-adds the columns as nullable text so existing Makers rows stay valid; every restored
        /// column holds null for those rows.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<string>(
                name: "Address",
                table: "Makers",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "BusinessNumber",
                table: "Makers",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "ContactPerson",
                table: "Makers",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "FiscalNumber",
                table: "Makers",
                type: "text",
                nullable: true);

            // Nullable matters here: adding a NOT NULL column without a default would fail on a
            // table that already has rows.
            migrationBuilder.AddColumn<string>(
                name: "Website",
                table: "Makers",
                type: "text",
                nullable: true);
        }
    }
}
