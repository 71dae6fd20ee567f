using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20210114155243_AddTwillioSupportConfigExtra")]
    public partial class AddTwillioSupportConfigExtra : Migration
    {
        /// <summary>
        /// EF Core creates migrations by reflection, so this public parameterless constructor must
        /// stay.
        /// </summary>
        public AddTwillioSupportConfigExtra()
        {
        }
    }
}
