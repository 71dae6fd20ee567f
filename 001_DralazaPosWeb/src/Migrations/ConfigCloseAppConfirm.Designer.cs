using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class ConfigCloseAppConfirm : Migration
    {
    }
}
