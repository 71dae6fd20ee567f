/*
 * Moves the Twilio settings on table PosConfiguations from columns TwillioSID and TwillioSecret to
 * the new nullable string columns TwilioSID, TwilioSecret and TwilioNumber. Up drops the old pair
 * and then adds the new three, while Down drops the new three and restores the old pair.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20210114155243_AddTwillioSupportConfigExtra")]
    public partial class AddTwillioSupportConfigExtra : Migration
    {
        /// <summary>
        /// The columns are dropped and added rather than renamed, so values held in TwillioSID and
        /// TwillioSecret are not copied into TwilioSID and TwilioSecret.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TwillioSID",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "TwillioSecret",
                table: "PosConfiguations");

            migrationBuilder.AddColumn<string>(
                name: "TwilioNumber",
                table: "PosConfiguations",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TwilioSID",
                table: "PosConfiguations",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TwilioSecret",
                table: "PosConfiguations",
                nullable: true);
        }

        /// <summary>
        /// Rolling back also discards any values in the three new columns, including TwilioNumber,
        /// which has no older column to return to.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "TwilioNumber",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "TwilioSID",
                table: "PosConfiguations");

            migrationBuilder.DropColumn(
                name: "TwilioSecret",
                table: "PosConfiguations");

            // The restored columns set the type "text" explicitly, while Up leaves the type of the
            // new columns to the provider's default string mapping.
            migrationBuilder.AddColumn<string>(
                name: "TwillioSID",
                table: "PosConfiguations",
                type: "text",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "TwillioSecret",
                table: "PosConfiguations",
                type: "text",
                nullable: true);
        }
    }
}
