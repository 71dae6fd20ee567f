/*
 * Adds two optional text columns to an Entity Framework Core schema on PostgreSQL: SpotId on
 * Tables and GenericSpotId on PosConfiguations. Rolling back removes them, so Up and Down must
 * stay mirror images.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20220607111529_PayseraFields")]
public partial class PayseraFields : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable, so existing rows simply hold null and the column can be added without a
        // default value.
        migrationBuilder.AddColumn<string>(
            name: "SpotId",
            table: "Tables",
            type: "text",
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "GenericSpotId",
            table: "PosConfiguations",
            type: "text",
            nullable: true);
    }

    /// <summary>
    /// Drops the same two columns Up added. Any values stored in them are lost.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropColumn(
            name: "SpotId",
            table: "Tables");

        migrationBuilder.DropColumn(
            name: "GenericSpotId",
            table: "PosConfiguations");
    }
}
