using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    public partial class CategoryProductHappyHour : Migration
    {
    }
}
