using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class EmployeeApiToken : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }


    }
}
