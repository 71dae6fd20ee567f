/*
 * Adds a nullable Guid column named ClId to the Documents table when the migration is applied, and
 * drops it again when the migration is reverted.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200928203759_addClIdToDocuments")]
    public partial class addClIdToDocuments : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, rows already in Documents need no value and read as
            // null after it is added.
            migrationBuilder.AddColumn<Guid>(
            name: "ClId",
            table: "Documents",
            nullable: true);
        }       

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any ClId values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "ClId",
                table: "Documents");
        }
    }
}
