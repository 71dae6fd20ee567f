/*
 * Entity Framework Core migration that adds a required floating-point CurrencyExchange column to
 * the PosConfiguations table, and removes it again when rolled back.
 */
#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20240719094603_ConfigCurrencyExchange")]
    public partial class ConfigCurrencyExchange : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <inheritdoc />
        protected override void Up(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Because the column is non-nullable, rows already in the table get 0.0 when it is
            // added.
            migrationBuilder.AddColumn<double>(
                name: "CurrencyExchange",
                table: "PosConfiguations",
                type: "double precision",
                nullable: false,
                defaultValue: 0.0);
        }

        /// <inheritdoc />
        protected override void Down(Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder migrationBuilder)
        {
            // Rolling back discards any stored exchange values; the name and table must match
            // those used in Up.
            migrationBuilder.DropColumn(
                name: "CurrencyExchange",
                table: "PosConfiguations");
        }
    }
}
