using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200806144143_PrintQuantityOnTheLeftSide")]
    public partial class PrintQuantityOnTheLeftSide : Migration
    {
    }
}
