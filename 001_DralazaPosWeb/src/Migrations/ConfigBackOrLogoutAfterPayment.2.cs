using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201005161952_ConfigBackOrLogoutAfterPayment")]
    public partial class ConfigBackOrLogoutAfterPayment : Migration
    {
    }
}
