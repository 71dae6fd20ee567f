/*
 * Seeds a North Macedonia country row and a matching Macedonian language row as an Entity
 * Framework Core migration on PosDbContext. Up inserts both rows with fixed values, and Down
 * removes them again by their key.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210329130612_MacdonianLanguage")]
    public partial class MacdonianLanguage : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The country row goes in first because the language row inserted next refers to its
            // Id through CountryId.
            migrationBuilder.InsertData(
                "Countries",
                new[]
                {
                    "Id", "Name", "Code", "Currency", "CurrencyCode", "CurrencySymbol"
                },
                new[] { "uuid", "text", "text", "text", "text", "text" },
                new object[]
                {
                    Guid.Parse("06785c21-544f-4c22-a8f9-54811f7f650a"),
                    "North Macedonia",
                    "MK",
                    "Macedonian denar",
                    "MKD",
                    "MKD",
                }
            );

            // Id and CountryId both reuse the country's Guid, so one value identifies both rows;
            // the language is seeded as active with code mk.
            migrationBuilder.InsertData(
                "Language",
                new[]
                {
                    "Id", "Active", "Code", "CountryId", "Name"
                },
                new[] { "uuid", "boolean", "text", "uuid", "text" },
                new object[]
                {
                    Guid.Parse("06785c21-544f-4c22-a8f9-54811f7f650a"),
                    true,
                    "mk",
                    Guid.Parse("06785c21-544f-4c22-a8f9-54811f7f650a"),
                    "Mакедонски"
                }
            );
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Each DeleteData call matches a single row by its uuid Id, the same Guid passed to
            // InsertData in Up.
            migrationBuilder.DeleteData("Countries",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: Guid.Parse("06785c21-544f-4c22-a8f9-54811f7f650a"));
            migrationBuilder.DeleteData("Language",
                keyColumn: "Id",
                keyColumnType: "uuid",
                keyValue: Guid.Parse("06785c21-544f-4c22-a8f9-54811f7f650a"));
        }
    }
}
