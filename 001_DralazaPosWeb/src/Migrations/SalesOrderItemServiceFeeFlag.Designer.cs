#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    public partial class SalesOrderItemServiceFeeFlag : Migration
    {
    }
}
