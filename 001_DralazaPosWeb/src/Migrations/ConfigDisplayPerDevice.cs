/*
 * Swaps the PostgreSQL trigger function "NotifyChange" between two bodies, and both are installed
 * with CREATE OR REPLACE so any trigger already bound to the function picks up the new body
 * without being recreated. Each body turns the changed row into JSON and adds product, employee
 * and table details looked up from the row's ProductId, EmployeeId and TableId. It also adds the
 * devices of the displays linked to the product's category, then publishes the result on the
 * 'recordchange' channel with pg_notify. Up and Down differ only in how that device list is
 * shaped, so Down restores the earlier message format.
 */
#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Dralaza.Pos.Data;

    /// <inheritdoc />
    [DbContext( typeof( PosDbContext ) )]
    [Migration( "20230607114410_ConfigDisplayPerDevice" )]
    public partial class ConfigDisplayPerDevice : Migration
    {

        /// <inheritdoc />
        protected override void Up( MigrationBuilder migrationBuilder )
        {
            // Up emits devices as json_agg of objects, e.g. a product whose category is linked to
            // two displays gives [{"DeviceId":…,"SourceDeviceId":…},{…}], so listeners can see
            // which source device each entry came from. With no matching rows json_agg yields
            // NULL, not an empty array. The row image is NEW for INSERT and UPDATE and OLD for
            // DELETE. Each id is read as text with ->> and cast to uuid: a missing key gives NULL
            // and matches nothing, while a value that is not a valid uuid raises an error inside
            // the trigger.
            migrationBuilder.Sql( @" 
                               CREATE OR REPLACE FUNCTION public.""NotifyChange""()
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
                                                                                  'devices', (SELECT json_agg(res) FROM
			                                                                                                 (SELECT  d.""DeviceId"", PCD.""SourceDeviceId""
                                                                                                FROM ""Products""
                                                                                                inner join ""ProductCategories"" PC on PC.""Id"" = ""Products"".""CategoryId""
                                                                                                inner join ""ProductCategoryDisplays"" PCD  on PC.""Id"" = PCD.""ProductCategoryId""
                                                                                                inner join ""Displays"" D on D.""Id"" = PCD.""DisplayId""
                                                                                                where ""Products"".""Id"" = (select(data->> 'ProductId')::uuid)
                                                                                                ) as res )
                                                                                   );

                                                                        PERFORM pg_notify('recordchange', notification::TEXT);

                                                                        RETURN NEW;
                                                                        END
                                
                            $BODY$;
                                ", suppressTransaction: false );

        }

        /// <inheritdoc />
        protected override void Down( MigrationBuilder migrationBuilder )
        {
            // Down returns devices to a plain ARRAY of DeviceId values, which becomes an empty
            // array rather than NULL when the product has no linked displays. The info object is
            // still built from the product-employee cross join. If either id is absent or unknown,
            // that join has no rows and info is NULL. The table is left-joined on true, so an
            // unknown TableId only nulls TNr and TName. The payload is sent as text, and in a
            // default PostgreSQL setup pg_notify rejects payloads of 8000 bytes or more. Passing
            // suppressTransaction: false keeps this statement in the migration's transaction.
            migrationBuilder.Sql( @" 
                               CREATE OR REPLACE FUNCTION public.""NotifyChange""()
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
                                
                            $BODY$;
                                ", suppressTransaction: false );

        }
    }
}
