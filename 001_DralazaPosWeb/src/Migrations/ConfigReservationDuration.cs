/*
 * Adds a required double column, ReservationDuration, to the PosConfiguations table on upgrade and
 * drops it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20240416135835_ConfigReservationDuration")]
    public partial class ConfigReservationDuration : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows get 0.0 because the column is declared non-nullable and so needs a
            // value for each row.
            migrationBuilder.AddColumn<double>(
                name: "ReservationDuration",
                table: "PosConfiguations",
                type: "double precision",
                nullable: false,
                defaultValue: 0.0);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards stored durations, and a later Up would bring it back as
            // 0.0 for every row.
            migrationBuilder.DropColumn(
                name: "ReservationDuration",
                table: "PosConfiguations");
        }
    }
}
