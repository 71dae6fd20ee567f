using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    public partial class ProductServiceFee : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

    }
}
