using Microsoft.EntityFrameworkCore.Migrations;


namespace Dralaza.Pos.Web.Migrations
{
    [Microsoft.EntityFrameworkCore.Infrastructure.DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20200928203759_addClIdToDocuments")]
    public partial class addClIdToDocuments : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        
    }
}
