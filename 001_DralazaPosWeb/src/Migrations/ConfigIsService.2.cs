using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace Dralaza.Pos.Web.Migrations
{
	[DbContext(typeof(PosDbContext))]
	[Migration("20201221133914_ConfigIsService")]
	public partial class ConfigIsService : Migration
	{
	}
}
