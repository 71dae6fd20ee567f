using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201201151802_DisplayDeviceIdString")]
    public partial class DisplayDeviceIdString : Migration
    {
        /// <summary>
        /// Makes three schema changes in order: Displays.DeviceId goes from uuid to nullable text,
        /// then ProductCategoryDisplays.ProductCategoryId gets an index and a foreign key to
        /// ProductCategories.Id.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Only the column type changes; the column stays nullable, so existing null device ids
            // remain valid.
            migrationBuilder.AlterColumn<string>(
                name: "DeviceId",
                table: "Displays",
                nullable: true,
                oldClrType: typeof(Guid),
                oldType: "uuid",
                oldNullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_ProductCategoryDisplays_ProductCategoryId",
                table: "ProductCategoryDisplays",
                column: "ProductCategoryId");

            // Because of Cascade, deleting a ProductCategories row also deletes every
            // ProductCategoryDisplays row that references its Id.
            migrationBuilder.AddForeignKey(
                name: "FK_ProductCategoryDisplays_ProductCategories_ProductCategoryId",
                table: "ProductCategoryDisplays",
                column: "ProductCategoryId",
                principalTable: "ProductCategories",
                principalColumn: "Id",
                onDelete: ReferentialAction.Cascade);
        }

        /// <summary>
        /// Undoes Up in reverse order, so the foreign key created last is removed first.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropForeignKey(
                name: "FK_ProductCategoryDisplays_ProductCategories_ProductCategoryId",
                table: "ProductCategoryDisplays");

            migrationBuilder.DropIndex(
                name: "IX_ProductCategoryDisplays_ProductCategoryId",
                table: "ProductCategoryDisplays");

            // Restores DeviceId to the nullable uuid type it had before Up.
            migrationBuilder.AlterColumn<Guid>(
                name: "DeviceId",
                table: "Displays",
                type: "uuid",
                nullable: true,
                oldClrType: typeof(string),
                oldNullable: true);
        }
    }
}
