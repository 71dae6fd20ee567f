/*
 * Changes the VoucherValue column of the DocumentItems table from integer to a nullable double
 * precision column when applied; the attributes bind it to PosDbContext and fix its place in the
 * migration order by its id.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20260119123948_DocumentItemsVoucherValueDouble")]
    public partial class DocumentItemsVoucherValueDouble : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Stored whole numbers convert to floating point values, and nullable: true lets rows
            // hold no voucher value afterwards.
            migrationBuilder.AlterColumn<double>(
                name: "VoucherValue",
                table: "DocumentItems",
                type: "double precision",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "integer");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }
    }
}
