using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations;

public partial class PayseraFields : Microsoft.EntityFrameworkCore.Migrations.Migration { }
