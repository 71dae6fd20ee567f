/*
 * EF Core migration that adds a nullable EmployeeTip column to the Documents table in Up and
 * removes it in Down, so applying then reverting leaves the schema as it was.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20231108112842_SalesOrderEmployeeTip")]
    public partial class SalesOrderEmployeeTip : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing Documents rows take null and need no default value.
            migrationBuilder.AddColumn<double>(
                name: "EmployeeTip",
                table: "Documents",
                type: "double precision",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column loses any tip values stored since Up ran.
            migrationBuilder.DropColumn(
                name: "EmployeeTip",
                table: "Documents");
        }
    }
}
