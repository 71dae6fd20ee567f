/*
 * Installs a PostgreSQL trigger that publishes a JSON message on the 'recordchange' channel
 * whenever a DisplayScreenOrderItems row is inserted, updated or deleted. Up creates the
 * NotifyChange function first, then the trigger that calls it. Down removes them in reverse order.
 * Listeners get the changed row, a summary of its product, employee and table, and the device ids
 * of the displays showing that product's category.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20201130135722_AddTriggerMigration")]
    public partial class AddTriggerMigration : Migration
    {
        /// <summary>
        /// The function must exist before the trigger is created, because CREATE TRIGGER resolves
        /// the procedure by name at that point.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
             // The function sends the new row on INSERT and UPDATE and the old row on DELETE. The
             // ProductId, EmployeeId and TableId values are read from that JSON and cast to uuid.
             // If no product or no employee matches, the cross join yields no row and 'info' is
             // null. A missing table still yields a row with null table fields, because of the
             // left join on true. 'devices' is an empty array when the product's category has no
             // displays.
             migrationBuilder.Sql(
                @"CREATE OR REPLACE FUNCTION public.""NotifyChange""()
                                    RETURNS trigger
                                    LANGUAGE 'plpgsql'
                                    COST 100
                                    VOLATILE NOT LEAKPROOF
                                AS $BODY$ 
                                DECLARE
                                  data JSON; notification JSON;
                                            BEGIN

                                  IF(TG_OP = 'INSERT')     THEN
                                    data = row_to_json(NEW);
                                            ELSIF(TG_OP = 'UPDATE')  THEN
                                              data = row_to_json(NEW);
                                            ELSIF(TG_OP = 'DELETE')  THEN
                                              data = row_to_json(OLD);
                                            END IF;                                    
                                            notification = json_build_object(
                                                      'table', TG_TABLE_NAME,
                                                      'action', TG_OP,
                                                      'data', data,
                                                      'info',( select row_to_json(row) from (select p.""Name"" as PName, ""Letter"",t.""Number""  as TNr, t.""Name"" as TName,""Letter"",p.""Employee""
from (select ""Products"".""Name"",""Employees"".""Name"" as ""Employee"" from ""Products"" cross join  ""Employees""  where ""Products"".""Id"" = (select(data->> 'ProductId')::uuid) and ""Employees"".""Id"" = (select(data->> 'EmployeeId')::uuid)) as p left join (select * from ""Tables""  where ""Tables"".""Id"" = (select(data->> 'TableId')::uuid)) as t on true
                                                              ) row
                                                             ),
                                                      'devices', (SELECT ARRAY(
														SELECT  d.""DeviceId""
                                                        FROM ""Products""
                                                        inner join ""ProductCategories"" PC on PC.""Id"" = ""Products"".""CategoryId""
                                                        inner join ""ProductCategoryDisplays"" PCD  on PC.""Id"" = PCD.""ProductCategoryId""
                                                        inner join ""Displays"" D on D.""Id"" = PCD.""DisplayId""
                                                        where ""Products"".""Id"" = (select(data->> 'ProductId')::uuid)
                                                        ))
                                                       );

                                            PERFORM pg_notify('recordchange', notification::TEXT);

                                            RETURN NEW;
                                            END
                                $BODY$;", suppressTransaction: false);

            // FOR EACH ROW sends one notification per changed row, so a multi-row statement
            // produces several messages.
            migrationBuilder.Sql(
                @"CREATE TRIGGER OnDisplayScreenOrderItemChange
                                            AFTER INSERT OR DELETE OR UPDATE
                                            ON public.""DisplayScreenOrderItems""
                                            FOR EACH ROW
                                            EXECUTE PROCEDURE public.""NotifyChange""();", suppressTransaction: false);
        }

        /// <summary>
        /// Down undoes Up in reverse order.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The trigger is dropped first because it depends on the function, and dropping the
            // function without CASCADE would fail while the trigger exists.
            migrationBuilder.Sql(
                @"DROP TRIGGER OnDisplayScreenOrderItemChange ON public.""DisplayScreenOrderItems""",
                         suppressTransaction: false);

            // Once the trigger is gone, nothing else created here references the function.
            migrationBuilder.Sql(
                @"DROP FUNCTION public.""NotifyChange""();", suppressTransaction: false);
        }
    }
}
