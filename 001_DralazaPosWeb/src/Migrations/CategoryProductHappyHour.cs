/*
 * Adds an optional link from ProductHappyHour rows to a product category, and can undo it. Up adds
 * a nullable Guid column, indexes it, then adds a foreign key to ProductCategories.Id. Down
 * removes the same three items in reverse order.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200311141413_CategoryProductHappyHour")]
    public partial class CategoryProductHappyHour : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing happy-hour rows get null and need no category.
            migrationBuilder.AddColumn<Guid>(
                name: "ProductCategoryId",
                table: "ProductHappyHour",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_ProductHappyHour_ProductCategoryId",
                table: "ProductHappyHour",
                column: "ProductCategoryId");

            // Restrict blocks deleting a category while any happy-hour row still references it.
            migrationBuilder.AddForeignKey(
                name: "FK_ProductHappyHour_ProductCategories_ProductCategoryId",
                table: "ProductHappyHour",
                column: "ProductCategoryId",
                principalTable: "ProductCategories",
                principalColumn: "Id",
                onDelete: ReferentialAction.Restrict);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The key goes first, then the index, since both depend on the column dropped last.
            migrationBuilder.DropForeignKey(
                name: "FK_ProductHappyHour_ProductCategories_ProductCategoryId",
                table: "ProductHappyHour");

            migrationBuilder.DropIndex(
                name: "IX_ProductHappyHour_ProductCategoryId",
                table: "ProductHappyHour");

            migrationBuilder.DropColumn(
                name: "ProductCategoryId",
                table: "ProductHappyHour");
        }
    }
}
