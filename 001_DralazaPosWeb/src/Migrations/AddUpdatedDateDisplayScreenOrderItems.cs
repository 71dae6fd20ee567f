/*
 * Adds a required UpdatedDate column to the DisplayScreenOrderItems table, and Down drops it again
 * to undo the step.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201210153729_AddUpdatedDateDisplayScreenOrderItems")]
    public partial class AddUpdatedDateDisplayScreenOrderItems : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // DateTime.Now is read when Up builds this operation, so all existing rows get that
            // single local timestamp as their value.
            migrationBuilder.AddColumn<DateTime>(
                name: "UpdatedDate",
                table: "DisplayScreenOrderItems",
                nullable: false,
                defaultValue: DateTime.Now);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards all stored UpdatedDate values.
            migrationBuilder.DropColumn(
                name: "UpdatedDate",
                table: "DisplayScreenOrderItems");
        }
    }
}
