#pragma warning disable 219, 612, 618
#nullable enable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class HandoutsEmployeeTip : global::Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
