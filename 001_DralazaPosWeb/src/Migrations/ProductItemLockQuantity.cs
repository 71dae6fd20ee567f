using Microsoft.EntityFrameworkCore.Migrations;

#pragma warning disable CA1800 // Do not cast unnecessarily

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    public partial class ProductItemLockQuantity : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

    }
}
