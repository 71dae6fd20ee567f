/*
 * An Entity Framework Core migration that adds four nullable text columns to the PosConfiguations
 * table and removes them again on rollback; the attributes tie it to PosDbContext and set its
 * place in the migration order.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20220622120207_SwintoConfigFields")]
public partial class SwintoConfigFields : Migration
{
  protected override void Up(MigrationBuilder migrationBuilder) {
    // The columns are nullable, so rows already in the table get NULL and need no default value.
    migrationBuilder.AddColumn<string>(
        name: "SwintoBaseUrl",
        table: "PosConfiguations",
        type: "text",
        nullable: true);

    migrationBuilder.AddColumn<string>(
        name: "SwintoClientId",
        table: "PosConfiguations",
        type: "text",
        nullable: true);

    migrationBuilder.AddColumn<string>(
        name: "SwintoGenericId",
        table: "PosConfiguations",
        type: "text",
        nullable: true);

    migrationBuilder.AddColumn<string>(
        name: "SwintoSecret",
        table: "PosConfiguations",
        type: "text",
        nullable: true);      
  }

  /// <summary>
  /// Drops the same four columns that Up adds, which discards any values stored in them.
  /// </summary>
  protected override void Down(MigrationBuilder migrationBuilder) {
    migrationBuilder.DropColumn(name: "SwintoBaseUrl", table: "PosConfiguations");
    migrationBuilder.DropColumn(name: "SwintoClientId", table: "PosConfiguations");
    migrationBuilder.DropColumn(name: "SwintoGenericId", table: "PosConfiguations");
    migrationBuilder.DropColumn(name: "SwintoSecret", table: "PosConfiguations");
  }
}
