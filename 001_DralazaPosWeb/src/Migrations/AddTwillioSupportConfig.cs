/*
 * EF Core migration adding two nullable string columns, TwillioSID and TwillioSecret, to
 * PosConfiguations, and dropping them on rollback.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations {
  [DbContext(typeof(PosDbContext))]
  [Migration("20210112152456_AddTwillioSupportConfig")]
  public partial class AddTwillioSupportConfig : Migration {
    /// <summary>
    /// Nullable so existing rows need no value when this runs.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder) {
      _ = migrationBuilder.AddColumn<string>("TwillioSID", "PosConfiguations", nullable: true);

      _ = migrationBuilder.AddColumn<string>("TwillioSecret", "PosConfiguations", nullable: true);
    }

    /// <summary>
    /// Dropping both columns also discards any values stored in them.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder) {
      _ = migrationBuilder.DropColumn("TwillioSID", "PosConfiguations");

      _ = migrationBuilder.DropColumn("TwillioSecret", "PosConfiguations");
    }
  }
}
