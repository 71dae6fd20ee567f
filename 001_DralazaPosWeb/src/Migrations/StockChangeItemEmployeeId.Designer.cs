using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class StockChangeItemEmployeeId : Migration
    { }
}
