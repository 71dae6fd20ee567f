/*
 * Adds two non-nullable boolean columns, BackupFlag and Active, to the PriceLists table. Down
 * removes them again in the reverse order of Up.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220516085600_PriceListNewFields")]
    public partial class PriceListNewFields : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is non-nullable and its default is false, so every existing price list
            // row gets false when the column is added.
            migrationBuilder.AddColumn<bool>(
                name: "BackupFlag",
                table: "PriceLists",
                type: "boolean",
                nullable: false,
                defaultValue: false);

            migrationBuilder.AddColumn<bool>(
                name: "Active",
                table: "PriceLists",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them; a later Up brings them back
            // as false.
            migrationBuilder.DropColumn(
                name: "Active",
                table: "PriceLists");
            migrationBuilder.DropColumn(
                name: "BackupFlag",
                table: "PriceLists");
        }

        public PriceListNewFields()
        {
        }
    }
}
