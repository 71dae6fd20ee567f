using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class AddSalesDayToDocument : Migration
    {

    }
}
