/*
 * EF Core migration that adds a nullable uuid ApprovedBy column to the Documents table and drops
 * it again on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200219105107_DocumentsApprovedBy")]
    public partial class DocumentsApprovedBy : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Documents rows need no value when the column is added and hold
            // null.
            migrationBuilder.AddColumn<Guid>(
                name: "ApprovedBy",
                table: "Documents",
                type: "uuid",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards any ApprovedBy values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "ApprovedBy",
                table: "Documents");
        }

        public DocumentsApprovedBy()
        {
        }
    }
}
