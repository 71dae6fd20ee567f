namespace Dralaza.Pos.Web.Migrations {
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;

    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20200622145023_AddDocumentAuditPrice")]
    public partial class AddDocumentAuditPrice : Migration {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// EF Core creates migrations by reflection, so a public parameterless constructor must
        /// remain.
        /// </summary>
        public AddDocumentAuditPrice() {
        }
    }
}
