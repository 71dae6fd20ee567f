using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200303231321_AddLanguageAndSeed")]
    public partial class AddLanguageAndSeed : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

    }
}
