/*
 * Adds a nullable Guid ParentId column to the DisplayScreenOrderItems table when applied, and
 * drops it again when rolled back.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201204125858_ComboParentIdToDisplayScreenOrderItem")]
    public partial class ComboParentIdToDisplayScreenOrderItem : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows receive null instead of needing a default value.
            migrationBuilder.AddColumn<Guid>("ParentId", "DisplayScreenOrderItems", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverses Up; any stored ParentId values are lost.
            migrationBuilder.DropColumn("ParentId", "DisplayScreenOrderItems");
        }
    }
}
