/*
 * Adds a nullable text Icon column to the Tables table and swaps two Language seed rows,
 * "sq"/SHQIP and "en"/English, for identical rows under new Id keys. Up and Down mirror each
 * other, so rolling back restores both the table shape and the old seed keys.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.Internal;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data;
namespace Dralaza.Pos.Web.Migrations {
	[DbContext(typeof(PosDbContext))]
	[Migration("20201222152418_TableIcon")]
	public partial class TableIcon : Migration
	{
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Seed rows are matched only by Id, so the old rows must be removed before their
            // replacements are inserted further down.
            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("4bd2c301-10ef-49d3-a339-461d988f0f1f"));

            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("8d22a6dc-6b59-4bb8-b3f7-5e26a49f51ee"));

            // Because the column is nullable, existing rows get null and no default value is
            // needed.
            migrationBuilder.AddColumn<string>(
                name: "Icon",
                table: "Tables",
                type: "text",
                nullable: true);

            // Same Active, Code, CountryId and Name as the deleted rows; only the Id differs.
            migrationBuilder.InsertData(
                table: "Language",
                columns: new[] { "Id", "Active", "Code", "CountryId", "Name" },
                columnTypes: new[] { "uuid", "boolean", "text", "uuid", "text" },
                values: new object[,]
                {
                    { new Guid("b90a5ee2-222a-48d6-b7de-20a786a81d87"), true, "sq", null, "SHQIP" },
                    { new Guid("289c47ef-1bbf-4628-9516-e65f794c4bfe"), true, "en", null, "English" }
                });
        }

        /// <summary>
        /// Undoes Up step by step: it removes the new keys, drops the column, then reinserts the
        /// old keys.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("b90a5ee2-222a-48d6-b7de-20a786a81d87"));

            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("289c47ef-1bbf-4628-9516-e65f794c4bfe"));

            // Dropping the column discards any icon values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "Icon",
                table: "Tables");

            // Runs after the new rows are deleted, so the two sets of seed rows never exist
            // together.
            migrationBuilder.InsertData(
                table: "Language",
                columns: new[] { "Id", "Active", "Code", "CountryId", "Name" },
                columnTypes: new[] { "uuid", "boolean", "text", "uuid", "text" },
                values: new object[,]
                {
                    { new Guid("4bd2c301-10ef-49d3-a339-461d988f0f1f"), true, "sq", null, "SHQIP" },
                    { new Guid("8d22a6dc-6b59-4bb8-b3f7-5e26a49f51ee"), true, "en", null, "English" }
                });
        }

        /// <summary>
        /// Parameterless constructor that does no work, so the migrations framework can create the
        /// instance.
        /// </summary>
        public TableIcon() {

        }
    }
}
