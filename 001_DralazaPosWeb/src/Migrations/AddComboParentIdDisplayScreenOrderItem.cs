/*
 * Entity Framework Core migration for the POS database context that adds a nullable ComboParentId
 * uuid column to DisplayScreenOrderItems and gives the two seeded Language rows new keys. Up
 * deletes the rows under their old Ids and inserts the same Active, Code and Name values under new
 * Ids. Down mirrors this: it deletes the new Ids, drops the column and restores the old Ids.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201219215115_AddComboParentIdDisplayScreenOrderItem")]
    public partial class AddComboParentIdDisplayScreenOrderItem : Migration
    {
        /// <summary>
        /// Deleting the old keys before inserting leaves the sq and en rows present only under the
        /// new keys once Up finishes.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("d93988e5-9491-4460-897c-d77f41943b9c"));

            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("e9aa5958-03a3-42d1-9d65-74efd0ac762e"));

            // Because the column is nullable, existing order items are kept with null and no
            // default value is needed.
            migrationBuilder.AddColumn<Guid>(
                name: "ComboParentId",
                table: "DisplayScreenOrderItems",
                nullable: true);

            // Each row's values must follow the order of the columns and columnTypes arrays;
            // CountryId is seeded as null.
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

        protected override void Down(MigrationBuilder migrationBuilder)
        {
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

            // Dropping the column discards any ComboParentId values written since Up ran.
            migrationBuilder.DropColumn(
                name: "ComboParentId",
                table: "DisplayScreenOrderItems");

            // Restores the keys Up deleted, with e9aa5958 as sq and d93988e5 as en.
            migrationBuilder.InsertData(
                table: "Language",
                columns: new[] { "Id", "Active", "Code", "CountryId", "Name" },
                columnTypes: new[] { "uuid", "boolean", "text", "uuid", "text" },
                values: new object[,]
                {
                    { new Guid("e9aa5958-03a3-42d1-9d65-74efd0ac762e"), true, "sq", null, "SHQIP" },
                    { new Guid("d93988e5-9491-4460-897c-d77f41943b9c"), true, "en", null, "English" }
                });
        }
    }
}
