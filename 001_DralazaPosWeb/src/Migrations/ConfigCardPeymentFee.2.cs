using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20241001111928_ConfigCardPeymentFee")]
    public partial class ConfigCardPeymentFee : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Roles go in before their claims so the copied claim rows point at existing ids. New
            // roles get the claims that roles -2 and -22 hold when this runs; later changes to
            // those roles are not copied. A missing source role copies zero claims without error.
            migrationBuilder.Sql("""
                INSERT INTO public."aspNetRoles" (id, "concurrencyStamp", "name", "normalizedName")
                VALUES (-10, -1, 'ADMINISTRATOR_KASSA', 'ADMINISTRATOR_KASSA');
                
                INSERT INTO public."aspNetRoles" (id, "concurrencyStamp", "name", "normalizedName")
                VALUES (-20, -1, 'KASSA', 'KASSA');
                
                INSERT INTO public."aspNetRoleClaims"
                    ("RoleId", "ClaimType", "ClaimValue")
                    SELECT -10, "ClaimType", "ClaimValue" FROM "aspNetRoleClaims" WHERE "RoleId"=-2;

                INSERT INTO public."aspNetRoleClaims"
                    ("RoleId", "ClaimType", "ClaimValue")
                    SELECT -20, "ClaimType", "ClaimValue" FROM "aspNetRoleClaims" WHERE "RoleId"=-22;
                """);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Claims are deleted before their roles so no claim row is left pointing at a removed
            // role id.
            migrationBuilder.Sql(@"
            DELETE FROM ""aspNetRoleClaims"" WHERE ""RoleId""=-10;
            DELETE FROM ""aspNetRoleClaims"" WHERE ""RoleId""=-20;

            DELETE FROM ""aspNetRoles"" WHERE id=-10;
            DELETE FROM ""aspNetRoles"" WHERE id=-20;
            ");
        }
    }
}
