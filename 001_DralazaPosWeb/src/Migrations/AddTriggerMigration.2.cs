using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
using Dralaza.Pos.Web;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContextAttribute(typeof(PosDbContext))]
    [Migration("20201130135722_AddTriggerMigration")]
    public partial class AddTriggerMigration : Migration
    { 
            
    }
}
