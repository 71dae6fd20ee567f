/*
 * EF Core migration that adds a non-nullable boolean IsService column to PosConfiguations, and
 * drops it again on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof (PosDbContext))]
    [Migration("20201221133914_ConfigIsService")]
    public partial class ConfigIsService : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The false default fills the column for existing rows, which a non-nullable column
            // requires.
            migrationBuilder.AddColumn<Boolean>("IsService","PosConfiguations", null, nullable: false, defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any IsService values stored since Up ran.
            migrationBuilder.DropColumn("IsService", "PosConfiguations", null);
        }
    }
}
