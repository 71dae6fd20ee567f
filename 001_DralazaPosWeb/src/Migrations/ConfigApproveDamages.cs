using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Microsoft.EntityFrameworkCore.Migrations.Migration("20200219115131_ConfigApproveDamages")]
    public partial class ConfigApproveDamages : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
