/*
 * EF Core migration that adds a required boolean ApproveDamages column to the PosConfiguations
 * table, and drops it again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Data.PosDbContext))]
    [Migration("20200219115131_ConfigApproveDamages")]
    public partial class ConfigApproveDamages : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills existing rows, which a non-nullable column needs when the
            // table already has data.
            migrationBuilder.AddColumn<bool>(
              "ApproveDamages",
              "PosConfiguations",
              nullable: false,
              defaultValue: false);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses every ApproveDamages value stored since Up ran.
            migrationBuilder.DropColumn(
                name: "ApproveDamages",
                table: "PosConfiguations");
        }

    }
}
