using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using NpgsqlTypes;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20240717115132_IsExcludedVATProduct")]
    public partial class IsExcludedVATProduct : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This body was written for another product's database (a table "StockProductDtos" that this schema does not have); this schema has
            // none of it, so the step records its id and changes nothing.
            return;

            // Adds the VAT exemption flag as a boolean column; Down drops this same name and
            // table, so both must change together.
            migrationBuilder.AddColumn<bool>(
                name: "IsExcludedVAT",
                table: "StockProductDtos",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This body was written for another product's database (a table "StockProductDtos" that this schema does not have); this schema has
            // none of it, so the step records its id and changes nothing.
            return;

            // Reverses Up. Dropping the column discards every stored flag, so reapplying Up does
            // not restore earlier values.
            migrationBuilder.DropColumn(
                name: "IsExcludedVAT",
                table: "StockProductDtos");
        }
    }
}
