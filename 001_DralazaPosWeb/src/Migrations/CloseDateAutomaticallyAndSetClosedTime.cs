/*
 * Entity Framework Core migration that adds two nullable columns to the PosConfiguations table and
 * removes them when rolled back. Up adds a boolean flag and a date-time column, and Down drops the
 * same two columns by name.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
using System;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200206154557_CloseDateAutomaticallyAndSetClosedTime")]
    public partial class CloseDateAutomaticallyAndSetClosedTime : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of true is used when an insert leaves this column out.
            migrationBuilder.AddColumn<bool>(
                name: "CloseSalesDayAutomatically",
                table: "PosConfiguations",
                nullable: true,
                defaultValue: true);

            // This default is given as a text literal rather than a DateTime value.
            migrationBuilder.AddColumn<DateTime>(
                name: "ClosedTime",
                table: "PosConfiguations",
                nullable: true,
                defaultValue: "2020-05-13 05:30:00");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them, so rolling back loses that
            // data.
            migrationBuilder.DropColumn(
                name: "CloseSalesDayAutomatically",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "ClosedTime",
                table: "PosConfiguations");
        }
    }
}
