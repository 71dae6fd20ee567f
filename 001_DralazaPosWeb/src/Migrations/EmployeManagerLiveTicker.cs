using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20240812113917_EmployeManagerLiveTicker")]
    public partial class EmployeManagerLiveTicker : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This body was written for another product's database (tables "tenant_employee" and "addresses" that this schema does not have); this schema has
            // none of it, so the step records its id and changes nothing.
            return;

            // PostgreSQL cannot alter a foreign key's delete rule in place, so the constraint is
            // dropped and re-added under the same name.
            migrationBuilder.DropForeignKey(
                name: "FK_tenant_employee_address",
                table: "tenant_employee");

            // SET NULL needs default_address_id to be nullable; deleting an address clears the
            // link on every employee row pointing at it.
            migrationBuilder.AddForeignKey(
                name: "FK_tenant_employee_address",
                table: "tenant_employee",
                column: "default_address_id",
                principalTable: "addresses",
                principalColumn: "id",
                onDelete: ReferentialAction.SetNull);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This body was written for another product's database (tables "tenant_employee" and "addresses" that this schema does not have); this schema has
            // none of it, so the step records its id and changes nothing.
            return;

            migrationBuilder.DropForeignKey(
                name: "FK_tenant_employee_address",
                table: "tenant_employee");

            // Recreated without onDelete, so EF Core emits no ON DELETE clause and PostgreSQL
            // applies its default NO ACTION: deleting an address still referenced as a default
            // address fails again.
            migrationBuilder.AddForeignKey(
                name: "FK_tenant_employee_address",
                table: "tenant_employee",
                column: "default_address_id",
                principalTable: "addresses",
                principalColumn: "id");
        }
    }
}
