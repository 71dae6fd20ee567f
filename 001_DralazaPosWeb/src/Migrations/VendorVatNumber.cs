/*
 * Adds a nullable VatNumber string column to the Vendors table of PosDbContext's schema, and drops
 * it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20201112123837_VendorVatNumber")]
public partial class VendorVatNumber : Migration {
	protected override void Up(MigrationBuilder migrationBuilder) {
		// Nullable, so existing vendor rows stay valid without a value.
		migrationBuilder.AddColumn<string>("VatNumber", "Vendors", nullable: true);
	}

	protected override void Down(MigrationBuilder migrationBuilder) {
		// Dropping the column discards any stored values.
		migrationBuilder.DropColumn("VatNumber", "Vendors");
	}
}
