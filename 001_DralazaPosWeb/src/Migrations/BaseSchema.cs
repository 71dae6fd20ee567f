using System.IO;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    /// <summary>
    /// The first step of the chain: the tables the later migrations alter (BaseSchema.sql). A
    /// database that already has them, as every installed one does, is left as it is.
    /// </summary>
    [DbContext(typeof(PosDbContext))]
    [Migration("20181127000000_BaseSchema")]
    public partial class BaseSchema : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            using var stream = typeof(BaseSchema).Assembly.GetManifestResourceStream("Dralaza.Pos.Web.Migrations.BaseSchema.sql");
            using var reader = new StreamReader(stream);
            migrationBuilder.Sql("DO $base$ BEGIN IF to_regclass('public.\"Products\"') IS NULL THEN\n" + reader.ReadToEnd() + "\nEND IF; END $base$;");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.Sql("DO $base$ DECLARE t record; BEGIN FOR t IN SELECT tablename FROM pg_tables WHERE schemaname = 'public' AND tablename <> '__EFMigrationsHistory' LOOP EXECUTE format('DROP TABLE IF EXISTS public.%I CASCADE', t.tablename); END LOOP; END $base$;");
        }
    }
}
