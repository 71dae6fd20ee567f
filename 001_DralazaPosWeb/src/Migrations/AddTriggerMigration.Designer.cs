using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;
using Dralaza.Pos.Web;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class AddTriggerMigration : Migration
    { 
            
    }
}
