using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200222185644_DamagedAndStaffFlagInDocument")]
    public partial class DamagedAndStaffFlagInDocument : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "DamagedFlag",
                table: "Documents",
                type: "boolean",
                nullable: true);

            migrationBuilder.AddColumn<bool>(
                name: "StaffFlag",
                table: "Documents",
                type: "boolean",
                nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "StaffFlag",
                table: "Documents");
            migrationBuilder.DropColumn(
                name: "DamagedFlag",
                table: "Documents");
        }

    }
}
