using System;
using Microsoft.EntityFrameworkCore.Migrations;
namespace Dralaza.Pos.Web.Migrations {
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20250902085009_AddDisplayControllerPerm")]
    public partial class AddDisplayControllerPerm : Microsoft.EntityFrameworkCore.Migrations.Migration {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.AddColumn<bool>(
                name: "DisplayControllerPermission",
                table: "AspNetUsers",
                type: "boolean",
                nullable: false,
                defaultValue: false);
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropColumn(
                name: "DisplayControllerPermission",
                table: "AspNetUsers");
        }

    }
}
