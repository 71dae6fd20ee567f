/*
 * Entity Framework Core migration that adds a non-nullable boolean DontCalculateClientCardSales
 * column to the PosConfiguations table in Up and drops it again in Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
	[DbContext(typeof(PosDbContext))]
	[Migration("20200213144100_ClientCardSalesConfig")]
	public partial class ClientCardSalesConfig : Migration
	{
		protected override void Up(MigrationBuilder migrationBuilder)
		{
			// Existing rows receive false, because a non-nullable column needs a value for rows
			// already in the table.
			migrationBuilder.AddColumn<bool>(
				name: "DontCalculateClientCardSales",
				table: "PosConfiguations",
				nullable: false,
				defaultValue: false);
		}

		protected override void Down(MigrationBuilder migrationBuilder)
		{
			// Rolling back discards any values stored in this column.
			migrationBuilder.DropColumn(
				name: "DontCalculateClientCardSales",
				table: "PosConfiguations");
		}
	}
}
