using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20201221144025_ProductWithTimer")]
    public partial class ProductWithTimer : Migration { }
}
