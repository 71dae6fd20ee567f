/*
 * An Entity Framework Core migration for PosDbContext that adds a nullable Guid column,
 * InvoiceClientId, to the Documents table and removes it again on rollback.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20201008162329_SalesOrderInvoiceClientId")]
    public partial class SalesOrderInvoiceClientId : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing Documents rows get NULL and need no default
            // value.
            migrationBuilder.AddColumn<Guid>(name: "InvoiceClientId", table: "Documents", nullable: true);
        }

        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any InvoiceClientId values already stored.
            migrationBuilder.DropColumn(name: "InvoiceClientId", table: "Documents");
        }
    }
}
