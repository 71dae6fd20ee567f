using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20210209131856_AddInvoiceNumber")]
    public partial class AddInvoiceNumber : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// EF Core creates migrations through this parameterless constructor; the attribute's
        /// timestamped id sets their order.
        /// </summary>
        public AddInvoiceNumber()
        {
        }
    }
}
