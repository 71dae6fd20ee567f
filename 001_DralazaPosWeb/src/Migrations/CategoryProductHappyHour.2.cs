using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::Dralaza.Pos.Data.PosDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.MigrationAttribute("20200311141413_CategoryProductHappyHour")]
    public partial class CategoryProductHappyHour : Migration
    {
    }
}
