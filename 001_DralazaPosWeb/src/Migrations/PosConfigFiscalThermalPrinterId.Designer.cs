#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class PosConfigFiscalThermalPrinterId : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
    }
}
