using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class AddProportionQuantity : Migration
    {
    }
}
