using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20230925131115_EmployeeClocktimesDuePaymentAmount")]
    public partial class EmployeeClocktimesDuePaymentAmount : Migration
    {
    }
}
