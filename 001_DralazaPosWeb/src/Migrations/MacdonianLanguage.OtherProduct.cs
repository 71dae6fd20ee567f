/*
 * Runs a forward schema migration for PosDbContext that adds Macedonian interface text and
 * replaces one table with a tax table keyed by client and year. Up works in a fixed order. It
 * seeds localization rows, drops AdditionalService, and creates Tax with its keys and a unique
 * index. It then empties Tax and fills it with a blank row for every client and every year from
 * 2020 to 2025. The closing SQL statements depend on the table and index created just before them,
 * so the steps cannot be freely reordered.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210329130612_MacdonianLanguage")]
    public partial class MacdonianLanguage : Migration
    {
        /// <summary>
        /// Every step goes through the single migrationBuilder and is queued in the order written.
        /// Each later operation can therefore rely on the tables and index that earlier operations
        /// created.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each row pairs a default text key with its Macedonian text under the group Common
            // and the language code mk. The four audit columns, named through DbColumns constants,
            // receive NULL, and the row state column receives 1 on every row. The column array and
            // each row of the object[,] must keep the same nine positions in the same order, so
            // the fifth to eighth values always land in the audit columns.
            migrationBuilder.InsertData("Localization",
                                        new[] { "Group", "Language", "DefaultValue", "TranslateValue", DbColumns.COMMON_CREATED_USER_ID, DbColumns.COMMON_CREATED_DATE, DbColumns.COMMON_UPDATED_USER_ID, DbColumns.COMMON_UPDATED_DATE, DbColumns.COMMON_ROW_STATE },
                                        new object[,]
                                        {
                                            { "Common", "mk", "Pieces", "Парчиња", null, null, null, null, 1 },
                                            { "Common", "mk", "GRAMS", "Грама", null, null, null, null, 1 },
                                            { "Common", "mk", "KG", "Кг", null, null, null, null, 1 },
                                            { "Common", "mk", "Title", "Наслов", null, null, null, null, 1 },
                                            { "Common", "mk", "Liters", "Литри", null, null, null, null, 1 },
                                            { "Common", "mk", "Cancel", "Откажи", null, null, null, null, 1 },
                                            { "Common", "mk", "Close", "Затвори", null, null, null, null, 1 },
                                            { "Common", "mk", "New", "Нов", null, null, null, null, 1 },
                                            { "Common", "mk", "Add", "Додади", null, null, null, null, 1 },
                                            { "Common", "mk", "Delete", "Избриши", null, null, null, null, 1 },
                                            { "Common", "mk", "Ok", "Ок", null, null, null, null, 1 },
                                            { "Common", "mk", "Yes", "Да", null, null, null, null, 1 },
                                            { "Common", "mk", "Not", "Не", null, null, null, null, 1 },
                                            { "Common", "mk", "Save", "Зачувај", null, null, null, null, 1 },
                                            { "Common", "mk", "Undo", "Врати", null, null, null, null, 1 },
                                            { "Common", "mk", "Edit", "Измени", null, null, null, null, 1 },
                                            { "Common", "mk", "Print", "Печати", null, null, null, null, 1 },
                                            { "Common", "mk", "PrintTable", "Печати табела", null, null, null, null, 1 },
                                            { "Common", "mk", "Preview", "Преглед", null, null, null, null, 1 },
                                            { "Common", "mk", "Refresh", "Освежи", null, null, null, null, 1 },
                                            { "Common", "mk", "AddNew", "Додади нов", null, null, null, null, 1 },
                                            { "Common", "mk", "Remove", "Избриши", null, null, null, null, 1 },
                                            { "Common", "mk", "Apply", "Примени", null, null, null, null, 1 },
                                            { "Common", "mk", "FilterData", "Филтрирај", null, null, null, null, 1 },
                                            { "Common", "mk", "Operation", "Операција", null, null, null, null, 1 },
                                            { "Common", "mk", "Preview", "Преглед", null, null, null, null, 1 },
                                            { "Common", "mk", "Exit", "Излез", null, null, null, null, 1 },
                                            { "Common", "mk", "Search", "Пребарај", null, null, null, null, 1 },
                                            { "Common", "mk", "ConfirmDelete", "Дали сигурно сакате да го избришете овој запис?", null, null, null, null, 1 },
                                            { "Common", "mk", "Title", "Наслов", null, null, null, null, 1 },
                                            { "Common", "mk", "FieldOption", "Полиња", null, null, null, null, 1 },
                                            { "Common", "mk", "Criteria", "Критериум", null, null, null, null, 1 },
                                            { "Common", "mk", "Value", "Вредност", null, null, null, null, 1 },
                                            { "Common", "mk", "Logout", "Одјави се", null, null, null, null, 1 },
                                            { "Common", "mk", "Name", "Име", null, null, null, null, 1 },
                                            { "Common", "mk", "Code", "Код", null, null, null, null, 1 },
                                            { "Common", "mk", "Description", "Опис", null, null, null, null, 1 },
                                            { "Common", "mk", "Contains", "Содржи", null, null, null, null, 1 },
                                            { "Common", "mk", "Equals", "Еднакво", null, null, null, null, 1 },
                                            { "Common", "mk", "Contains", "Содржи", null, null, null, null, 1 },
                                            { "Common", "mk", "StartsWith", "Почнува со", null, null, null, null, 1 },
                                            { "Common", "mk", "EndsWith", "Завршува со", null, null, null, null, 1 },
                                            { "Common", "mk", "LessThan", "Помало од", null, null, null, null, 1 },
                                            { "Common", "mk", "LessThanOrEqualto", "Помало или еднакво", null, null, null, null, 1 },
                                            { "Common", "mk", "MoreThan", "Поголемо од", null, null, null, null, 1 },
                                            { "Common", "mk", "MoreThanOrEqualTo", "Поголемо или еднакво", null, null, null, null, 1 },
                                            { "Common", "mk", "NotEqual", "Неедннакво", null, null, null, null, 1 },
                                            { "Common", "mk", "CategoryTitle", "Артикли", null, null, null, null, 1 },
                                        });

            // Removes AdditionalService together with any rows it holds, because nothing in Up
            // copies its data elsewhere before the drop.
            migrationBuilder.DropTable("AdditionalService");

            // PostgreSQL fills Id as an identity column by default, so an insert that omits Id,
            // like the seed below, receives a generated value. Year is the only other column
            // declared non-nullable. The audit fields, RowStatus, ClientId, New, Old and Settings
            // all accept NULL.
            migrationBuilder.CreateTable("Tax", table => new
                {
                    Id = table.Column<long>("bigint", nullable: false)
                              .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn),
                    UserIdCreate = table.Column<string>("Text", nullable: true),
                    DateCreate = table.Column<DateTime>("Timestamp", nullable: true),
                    UserIdUpdate = table.Column<string>("Text", nullable: true),
                    DateUpdate = table.Column<DateTime>("Timestamp", nullable: true),
                    RowStatus = table.Column<short>("Smallint", nullable: true),
                    ClientId = table.Column<long>("Bigint", nullable: true),
                    Year = table.Column<int>("Integer", nullable: false),
                    New = table.Column<decimal>("Numeric", nullable: true),
                    Old = table.Column<decimal>("Numeric", nullable: true),
                    Settings = table.Column<string>("Text", nullable: true)
                },
                                        constraints: table =>
                                        {
                                            // The primary key sits on Id alone, and the seed
                                            // insert satisfies it through identity generation
                                            // rather than explicit values.
                                            table.PrimaryKey("PK_Tax", x => x.Id);
                                            // Links ClientId to client.Id with Cascade, so
                                            // deleting a client also deletes its Tax rows. A
                                            // non-null ClientId that matches no client row is
                                            // rejected, while a NULL ClientId is not checked.
                                            table.ForeignKey(
                                                              "Tax_ClientId_fkey",
                                                              x => x.ClientId,
                                                              "client",
                                                              "Id",
                                                              onDelete: ReferentialAction.Cascade);
                                        });

            // The unique index on ClientId and Year permits at most one Tax row per client per
            // year. Because it exists before the seed runs, the insert below fails as a whole if
            // it would produce a repeated pair of ClientId and Year.
            migrationBuilder.CreateIndex(
                                         "Tax_ClientId_Year_key",
                                         "Tax",
                                         new[] { "ClientId", "Year" },
                                         unique: true);

            // Empties Tax before seeding, so the insert starts from no rows and only its own pairs
            // are checked against the unique index.
            migrationBuilder.Sql("delete from \"Tax\" ;");

            // Cross joins every client row with generate_series(2020, 2025), which includes both
            // ends and so yields six years per client. For example, 3 clients produce 18 rows, one
            // for each client in each of 2020, 2021, 2022, 2023, 2024 and 2025. New, Old and
            // Settings are written as NULL, and Id comes from the identity. The audit columns and
            // RowStatus are not listed, so this statement gives them no value of its own.
            migrationBuilder.Sql("insert into \"Tax\"(\"ClientId\",\"Year\",\"New\",\"Old\",\"Settings\") " +
                                 "select client.\"Id\", year, NULL, null, NULL from client,generate_series(2020, 2025) AS year ;");
        }
    }
}
