/*
 * Moves the Vouchers table's Value column between integer and double precision storage, so
 * vouchers can hold fractional amounts. Up widens the column and Down narrows it back, and the two
 * reverse each other.
 */
using System;
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional
#pragma warning disable SA1200

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(global::Dralaza.Pos.Data.PosDbContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20260113140039_VoucherValueDouble")]
    public partial class VoucherValueDouble : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Widening int to double keeps existing whole-number values, for example 25 becomes
            // 25.0, and nullable false keeps the column required.
            migrationBuilder.AlterColumn<double>(
                name: "Value",
                table: "Vouchers",
                type: "double precision",
                nullable: false,
                oldClrType: typeof(int),
                oldType: "integer");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back narrows the column, so a stored fractional value such as 12.5 cannot
            // keep its fraction as an integer.
            migrationBuilder.AlterColumn<int>(
                name: "Value",
                table: "Vouchers",
                type: "integer",
                nullable: false,
                oldClrType: typeof(double),
                oldType: "double precision");
        }

        /// <summary>
        /// EF Core's migration tooling creates migrations through this parameterless constructor.
        /// </summary>
        public VoucherValueDouble()
        {
        }
    }
}
