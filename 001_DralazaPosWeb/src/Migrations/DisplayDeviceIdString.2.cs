using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20201201151802_DisplayDeviceIdString")]

    public partial class DisplayDeviceIdString : Migration
    {
    }
}
