using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220527131014_PosCOnfigFiscalThermalPrinterRelation")]
    public partial class PosCOnfigFiscalThermalPrinterRelation : Migration
    {
    }
}
