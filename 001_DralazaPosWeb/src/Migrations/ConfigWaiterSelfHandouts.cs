/*
 * Adds a required boolean WaiterSelfHandouts column to the PosConfiguations table for
 * PosDbContext, and removes it again when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20231207095002_ConfigWaiterSelfHandouts")]
    public partial class ConfigWaiterSelfHandouts : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the column on rows that already exist, which a non-nullable
            // column needs.
            migrationBuilder
                .AddColumn<bool>(
                    name: "WaiterSelfHandouts",
                    table: "PosConfiguations",
                    type: "boolean",
                    nullable: false,
                    defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it.
            migrationBuilder.DropColumn(
                name: "WaiterSelfHandouts",
                table: "PosConfiguations");
        }
    }
}
