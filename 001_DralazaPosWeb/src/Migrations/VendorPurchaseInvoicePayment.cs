/*
 * Schema migration for the PosDbContext database. Up adds a nullable double column,
 * PurchaseInvoicePayment, to the Documents table. It also replaces the two seeded Language rows,
 * codes sq and en, with rows that hold the same values under new Guid keys. Down undoes both steps
 * in mirrored order, which restores the earlier column set and the earlier Language keys.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210114133749_VendorPurchaseInvoicePayment")]
    public partial class VendorPurchaseInvoicePayment: Migration
    {
        /// <summary>
        /// The old Language rows are deleted by key before the column is added and the replacement
        /// rows are inserted.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The two Ids deleted here are the ones Down reinserts, so a round trip restores the
            // sq and en rows under their earlier keys.
            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("289c47ef-1bbf-4628-9516-e65f794c4bfe"));

            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("b90a5ee2-222a-48d6-b7de-20a786a81d87"));

            // Because the column is nullable, existing Documents rows need no value and hold null
            // once the migration has run.
            migrationBuilder.AddColumn<double>(
                name: "PurchaseInvoicePayment",
                table: "Documents",
                nullable: true);

            // Active, Code and Name match the deleted rows and only the Id differs. CountryId
            // stays null.
            migrationBuilder.InsertData(
                table: "Language",
                columns: new[] { "Id", "Active", "Code", "CountryId", "Name" },
                columnTypes: new[] { "uuid", "boolean", "text", "uuid", "text" },
                values: new object[,]
                {
                    { new Guid("6620794b-40cf-4645-8fee-8f521d7e06a7"), true, "sq", null, "SHQIP" },
                    { new Guid("6c04811b-822a-423a-a435-5a0ed446d201"), true, "en", null, "English" }
                });
        }

        /// <summary>
        /// Deletes the Language rows that Up inserted, drops the column, then restores the earlier
        /// rows.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("6620794b-40cf-4645-8fee-8f521d7e06a7"));

            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: new Guid("6c04811b-822a-423a-a435-5a0ed446d201"));

            // Dropping the column discards any payment amounts stored in it since Up ran.
            migrationBuilder.DropColumn(
                name: "PurchaseInvoicePayment",
                table: "Documents");

            // Reinserts the sq and en rows under the Ids that Up removed.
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
    }
}
