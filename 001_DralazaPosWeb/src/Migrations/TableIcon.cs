using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.Internal;
using Microsoft.EntityFrameworkCore;
using Dralaza.Pos.Data;
namespace Dralaza.Pos.Web.Migrations {
	[DbContext(typeof(PosDbContext))]
	[Migration("20201222152418_TableIcon")]
	public partial class TableIcon : Migration
	{
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// EF Core creates migrations by reflection, so this public parameterless constructor must
        /// stay.
        /// </summary>
        public TableIcon() {

        }
    }
}
