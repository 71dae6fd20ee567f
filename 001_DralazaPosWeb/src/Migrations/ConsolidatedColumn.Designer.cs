using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    public partial class ConsolidatedColumn : Migration
    {
    }
}
