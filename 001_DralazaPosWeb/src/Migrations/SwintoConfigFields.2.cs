using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
namespace Dralaza.Pos.Web.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20220622120207_SwintoConfigFields")]
public partial class SwintoConfigFields : Migration { }
