using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations;

[Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(PosDbContext))]
[Microsoft.EntityFrameworkCore.Migrations.Migration("20220607111529_PayseraFields")]
public partial class PayseraFields : Microsoft.EntityFrameworkCore.Migrations.Migration { }
