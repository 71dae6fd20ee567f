using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    public partial class CFGLiveTickerNoActions : Migration
    {
    }
}
