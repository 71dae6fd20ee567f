using Dralaza.Pos.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class PrintQuantityOnTheLeftSide : Migration
    {
    }
}
