/*
 * Seeds two country rows and two language rows through an EF Core migration, and removes them
 * again when the migration is reverted. Up and Down work as a pair: Up inserts each country, then
 * a language whose Id and CountryId both reuse that country's Guid, and Down deletes the same four
 * rows by their Id key.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
using System;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210920092753_newLanguages")]
    public partial class newLanguages : Migration
    {
        /// <summary>
        /// Each language row is inserted right after the country it points to, so its CountryId
        /// value already exists in Countries when the language row is written.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.InsertData(
               table: "Countries",
               columns: new[] { "Id", "Name", "Code", "Currency", "CurrencyCode", "CurrencySymbol" },
               columnTypes: new[] { "uuid", "text", "text", "text", "text", "text" },
               values: new object[] { Guid.Parse("fab65db3-0584-4fbc-9851-f4dd8d5e1e34"), "Croatia", "HR", "Kuna", "HRK", "kn" }
            );

            // The Croatian language row uses one Guid for both Id and CountryId, the same Guid as
            // the Croatia country row. Changing that Guid here means changing every matching Guid
            // in Up and Down.
            migrationBuilder.InsertData(
               table: "Language",
               columns: new[] { "Id", "Active", "Code", "CountryId", "Name" },
               columnTypes: new[] { "uuid", "boolean", "text", "uuid", "text" },
               values: new object[] { Guid.Parse("fab65db3-0584-4fbc-9851-f4dd8d5e1e34"), true, "hr", Guid.Parse("fab65db3-0584-4fbc-9851-f4dd8d5e1e34"), "Croatian" }
            );

            migrationBuilder.InsertData(
               table: "Countries",
               columns: new[] { "Id", "Name", "Code", "Currency", "CurrencyCode", "CurrencySymbol" },
               columnTypes: new[] { "uuid", "text", "text", "text", "text", "text" },
               values: new object[] { Guid.Parse("5b21378d-cf75-47e9-a0a3-1791705a2f83"), "Montenegro", "ME", "Euro", "EUR", "€" }
            );

            // Serbian is linked to the Montenegro country row, not to a country of its own. Its
            // code "sr" is stored in lowercase, while the country code "ME" is uppercase.
            migrationBuilder.InsertData(
               table: "Language",
               columns: new[] { "Id", "Active", "Code", "CountryId", "Name" },
               columnTypes: new[] { "uuid", "boolean", "text", "uuid", "text" },
               values: new object[] { Guid.Parse("5b21378d-cf75-47e9-a0a3-1791705a2f83"), true, "sr", Guid.Parse("5b21378d-cf75-47e9-a0a3-1791705a2f83"), "Serbian" }
            );
        }

        /// <summary>
        /// Down deletes by the Id column alone. A country and its language share one Guid, so each
        /// key value is used twice, once per table.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DeleteData(
                table: "Countries",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: Guid.Parse("fab65db3-0584-4fbc-9851-f4dd8d5e1e34")
            );

            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: Guid.Parse("fab65db3-0584-4fbc-9851-f4dd8d5e1e34")
           );

            migrationBuilder.DeleteData(
                table: "Countries",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: Guid.Parse("5b21378d-cf75-47e9-a0a3-1791705a2f83")
            );

            migrationBuilder.DeleteData(
                table: "Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: Guid.Parse("5b21378d-cf75-47e9-a0a3-1791705a2f83")
           );
        }
    }
}
