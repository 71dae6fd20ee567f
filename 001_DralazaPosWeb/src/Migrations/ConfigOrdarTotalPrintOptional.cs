/*
 * EF Core migration for the PostgreSQL schema of PosDbContext that adds a required boolean column,
 * OrderTotalNonFiscalOptional, to the PosConfiguations table. Down removes the column again.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20221102115820_ConfigOrdarTotalPrintOptional")]
    public partial class ConfigOrdarTotalPrintOptional : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of false fills the column for rows that already exist, which a
            // non-nullable column needs when it is added to a table holding data.
            migrationBuilder.AddColumn<Boolean>(
                name: "OrderTotalNonFiscalOptional",
                table: "PosConfiguations",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses its stored values, so running Up again sets every row back
            // to false.
            migrationBuilder.DropColumn(
                name: "OrderTotalNonFiscalOptional",
                table: "PosConfiguations");
        }
    }
}
