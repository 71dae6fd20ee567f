using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore.Migrations.Operations.Builders;

namespace Dralaza.Pos.Web.Migrations
{
	public partial class ConfigIsService : Migration
	{
	}
}
