namespace Dralaza.Pos.Web.Migrations;


using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Newtonsoft.Json.Linq;
using Dralaza.Pos.Data;

[DbContext(typeof(PosDbContext))]
[Migration("20200520131306_ConfigCodeAndMakers")]
public partial class ConfigCodeAndMakers : Migration
{
}
