using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class ConfigApproveDamages : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
