namespace Dralaza.Pos.Web.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Dralaza.Pos.Data;

    [DbContext(typeof(PosDbContext))]
    [Migration("20210629132259_EmployeeTablePlanIdUpdate")]
    public partial class EmployeeTablePlanIdUpdate : Migration
    {
        
    }
}
