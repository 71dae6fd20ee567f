using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200520141241_ProductMakerId")]
    public partial class ProductMakerId : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<Guid>(
                name: "MakerId",
                table: "Products",
                type: "uuid",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_Products_MakerId",
                table: "Products",
                column: "MakerId");

            migrationBuilder.AddForeignKey(
                name: "FK_Products_Makers_MakerId",
                table: "Products",
                column: "MakerId",
                principalTable: "Makers",
                principalColumn: "Id");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_Products_Makers_MakerId",
                table: "Products");

            migrationBuilder.DropIndex(
                name: "IX_Products_MakerId",
                table: "Products");

            migrationBuilder.DropColumn(
                name: "MakerId",
                table: "Products");
        }

    }
}
