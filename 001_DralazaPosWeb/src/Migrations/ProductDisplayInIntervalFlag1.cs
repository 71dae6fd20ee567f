/*
 * Entity Framework Core migration that changes only the letter case of the ProductHappyHour
 * table's display-in-interval column, capitalising it on Up and restoring lowercase on Down.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220303105257_ProductDisplayInIntervalFlag1")]
    
    public partial class ProductDisplayInIntervalFlag1:Migration{
        protected override void Up(MigrationBuilder migrationBuilder)
        {
	        // Renaming keeps the column's existing data.
	        migrationBuilder.RenameColumn(
		        name : "displayInInterval",
		        newName : "DisplayInInterval",
		        table : "ProductHappyHour");
        }
        
        protected override void Down(MigrationBuilder migrationBuilder)
        {
	        // Mirrors Up exactly, so reverting returns the schema to its state before Up ran.
	        migrationBuilder.RenameColumn(
		        name : "DisplayInInterval",
		        newName : "displayInInterval",
		        table : "ProductHappyHour");
        }
        
    }
}
