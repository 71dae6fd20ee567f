using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <summary>
    /// The exchange rate is optional (the configuration's CurrencyExchange is a double?).
    /// </summary>
    [DbContext(typeof(PosDbContext))]
    [Migration("20240719094604_ConfigCurrencyExchangeNullable")]
    public partial class ConfigCurrencyExchangeNullable : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<double>(
                name: "CurrencyExchange",
                table: "PosConfiguations",
                type: "double precision",
                nullable: true,
                oldClrType: typeof(double),
                oldType: "double precision");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AlterColumn<double>(
                name: "CurrencyExchange",
                table: "PosConfiguations",
                type: "double precision",
                nullable: false,
                defaultValue: 0.0,
                oldClrType: typeof(double),
                oldType: "double precision",
                oldNullable: true);
        }

    }
}
