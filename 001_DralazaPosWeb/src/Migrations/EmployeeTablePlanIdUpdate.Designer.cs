namespace Dralaza.Pos.Web.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Dralaza.Pos.Data;

    public partial class EmployeeTablePlanIdUpdate : Migration
    {
        
    }
}
