/*
 * Lets rows in DisplayScreenOrderItems carry no TableId by making that column nullable, and on
 * rollback makes it required again.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201208152051_HandleScreenOnDirectOrder")]
    public partial class HandleScreenOnDirectOrder : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only nullability changes here; the column keeps its uuid type, so existing values
            // stay as they are.
            migrationBuilder.AlterColumn<Guid>(
                name: "TableId",
                table: "DisplayScreenOrderItems",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uuid");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Restoring NOT NULL needs every row to have a TableId first, or the database rejects
            // the rollback.
            migrationBuilder.AlterColumn<Guid>(
                name: "TableId",
                table: "DisplayScreenOrderItems",
                type: "uuid",
                nullable: false,
                oldClrType: typeof(Guid),
                oldNullable: true);
        }
    }
}
