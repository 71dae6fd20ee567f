using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200303231321_AddLanguageAndSeed")]
    public partial class AddLanguageAndSeed : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "Language",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    Name = table.Column<string>(type: "text", nullable: true),
                    Code = table.Column<string>(type: "text", nullable: true),
                    Active = table.Column<bool>(type: "boolean", nullable: false),
                    CountryId = table.Column<Guid>(type: "uuid", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Language", x => x.Id);
                    table.ForeignKey(
                        name: "FK_Language_Countries_CountryId",
                        column: x => x.CountryId,
                        principalTable: "Countries",
                        principalColumn: "Id");
                });

            migrationBuilder.CreateIndex(
                name: "IX_Language_CountryId",
                table: "Language",
                column: "CountryId");

            migrationBuilder.InsertData(
                table: "Language",
                columns: new[] { "Id", "Active", "Code", "CountryId", "Name" },
                columnTypes: new[] { "uuid", "boolean", "text", "uuid", "text" },
                values: new object[,]
                {
                    { new Guid("e9aa5958-03a3-42d1-9d65-74efd0ac762e"), true, "sq", null, "SHQIP" },
                    { new Guid("d93988e5-9491-4460-897c-d77f41943b9c"), true, "en", null, "English" }
                });

            migrationBuilder.AddColumn<Guid>(
                name: "LanguageId",
                table: "PosConfiguations",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_PosConfiguations_LanguageId",
                table: "PosConfiguations",
                column: "LanguageId");

            migrationBuilder.AddForeignKey(
                name: "FK_PosConfiguations_Language_LanguageId",
                table: "PosConfiguations",
                column: "LanguageId",
                principalTable: "Language",
                principalColumn: "Id");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_PosConfiguations_Language_LanguageId",
                table: "PosConfiguations");

            migrationBuilder.DropIndex(
                name: "IX_PosConfiguations_LanguageId",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "LanguageId",
                table: "PosConfiguations");

            migrationBuilder.DropTable(
                name: "Language");
        }

    }
}
