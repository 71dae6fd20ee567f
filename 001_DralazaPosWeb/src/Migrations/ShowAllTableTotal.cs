/*
 * Adds a non-nullable boolean column, show_all_table_total, to the branch table through raw SQL.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

using Dralaza.Pos.Data;

#nullable disable


namespace Dralaza.Pos.Web.Migrations;

[DbContext(typeof(PosDbContext))]
[Migration("20210704201904_ShowAllTableTotal")]
public partial class ShowAllTableTotal : Migration {
    #region Public Methods and Operators

    protected override void Up(MigrationBuilder mb) {
        // The FALSE default lets NOT NULL hold on a table that already has rows, since each
        // existing branch gets false.
        const string Sql = @"ALTER TABLE public.branch ADD show_all_table_total boolean NOT NULL DEFAULT FALSE";

        // Passing true runs the statement outside the migration's transaction.
        mb.Sql(Sql, true);
    }

    #endregion
}
