/*
 * Adds a required Price column to the DocumentAudits table and removes it again on rollback, as an
 * Entity Framework Core migration tied to PosDbContext.
 */
using System;
namespace Dralaza.Pos.Web.Migrations {
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20200622145023_AddDocumentAuditPrice")]
    public partial class AddDocumentAuditPrice : Migration {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is not nullable, existing audit rows are given 0.0 so the column
            // can be added without failing.
            migrationBuilder.AddColumn<double>(
                name: "Price",
                table: "DocumentAudits",
                type: "double precision",
                nullable: false,
                defaultValue: 0.0);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the column, so any stored prices are lost.
            migrationBuilder.DropColumn(
                name: "Price",
                table: "DocumentAudits");
        }

        public AddDocumentAuditPrice() {
        }
    }
}
