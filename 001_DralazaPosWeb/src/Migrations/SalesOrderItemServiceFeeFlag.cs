/*
 * EF Core migration that adds a nullable boolean ServiceFee column to the DocumentItems table when
 * applied and removes it when rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20240206130906_SalesOrderItemServiceFeeFlag")]
    public partial class SalesOrderItemServiceFeeFlag : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so rows already in the table get NULL and need no default value.
            migrationBuilder.AddColumn<bool>("ServiceFee", "DocumentItems", "boolean", nullable: true);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored ServiceFee value.
            migrationBuilder.DropColumn("ServiceFee", "DocumentItems");
        }
    }
}
