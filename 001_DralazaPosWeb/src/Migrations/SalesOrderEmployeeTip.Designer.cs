using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using MigrationBuilder = Microsoft.EntityFrameworkCore.Migrations.MigrationBuilder;
using Migration = Microsoft.EntityFrameworkCore.Migrations.Migration;
using PosDbContext = Dralaza.Pos.Data.PosDbContext;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class SalesOrderEmployeeTip:Migration {
        /// <summary>
        /// EF Core creates migrations through a public parameterless constructor, so this one must
        /// stay public and take no arguments.
        /// </summary>
        public SalesOrderEmployeeTip(){}
    }
}
