using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(PosDbContext))]
    [Migration("20241001111929_ConfigCardPeymentFeeRoles")]
    public partial class ConfigCardPeymentFeeRoles : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // These statements are written for another schema (lower-case "aspNetRoles" with integer
            // ids), which this database does not have, so they run only where that table exists.
            // Roles go in before their claims so the copied claim rows point at existing ids. New
            // roles get the claims that roles -2 and -22 hold when this runs; later changes to
            // those roles are not copied. A missing source role copies zero claims without error.
            migrationBuilder.Sql("""
                DO $roles$ BEGIN IF to_regclass('public."aspNetRoles"') IS NOT NULL THEN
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
                END IF; END $roles$;
                """);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Claims are deleted before their roles so no claim row is left pointing at a removed
            // role id.
            migrationBuilder.Sql(@"
            DO $roles$ BEGIN IF to_regclass('public.""aspNetRoles""') IS NOT NULL THEN
            DELETE FROM ""aspNetRoleClaims"" WHERE ""RoleId""=-10;
            DELETE FROM ""aspNetRoleClaims"" WHERE ""RoleId""=-20;

            DELETE FROM ""aspNetRoles"" WHERE id=-10;
            DELETE FROM ""aspNetRoles"" WHERE id=-20;
            END IF; END $roles$;
            ");
        }
    }
}
