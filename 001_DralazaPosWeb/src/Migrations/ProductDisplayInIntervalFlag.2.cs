using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20220303102406_ProductDisplayInIntervalFlag")]
public partial class ProductDisplayInIntervalFlag : Migration
{
}
