#pragma warning disable 219, 612, 618
#nullable enable

namespace Dralaza.Pos.Web.Migrations
{
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(global::Dralaza.Pos.Data.PosDbContext))]
    [global::Microsoft.EntityFrameworkCore.Migrations.Migration("20231109133240_HandoutsEmployeeTip")]
    public partial class HandoutsEmployeeTip : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
