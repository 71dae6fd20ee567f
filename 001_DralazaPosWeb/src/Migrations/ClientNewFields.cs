/*
 * Registers an Entity Framework Core migration for PosDbContext whose Up and Down both return at
 * their first statement, so no operation ever reaches the migration builder. Applying it still
 * adds its id to the context's migration history, and reverting it removes that id, without
 * touching any table, index or database function. The leading timestamp in the id passed to the
 * Migration attribute places this step among the context's other migrations, so any migration that
 * runs after it sees the same schema as the one before it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(Dralaza.Pos.Data.PosDbContext))]
    [Migration("20220208112037_ClientNewFields")]
    public partial class ClientNewFields : Migration
    {
        /// <summary>
        /// Entity Framework Core calls this when the database is migrated forward past this id. The
        /// method returns before issuing anything, so the builder's operation list stays empty, and
        /// a generated SQL script for this step holds only the insert of the history row. Because
        /// Down is just as empty, the pair stays symmetric: whatever is applied here is what Down
        /// has to reverse, and at present that is nothing.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // This body was written for another product's database (a clinic system's client groups, balances and visits); this schema has
            // none of it, so the step records its id and changes nothing.
            return;

            migrationBuilder.CreateTable(
                name: "ClientGroupUser",
                columns: table => new
                {
                    ClientGroupsId = table.Column<int>(type: "integer", nullable: false),
                    UsersId = table.Column<int>(type: "integer", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ClientGroupUser", x => new { x.ClientGroupsId, x.UsersId });
                    table.ForeignKey(
                        name: "FK_ClientGroupUser_ClientGroups_ClientGroupsId",
                        column: x => x.ClientGroupsId,
                        principalTable: "ClientGroups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ClientGroupUser_Users_UsersId",
                        column: x => x.UsersId,
                        principalTable: "Users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_ClientGroupUser_UsersId",
                table: "ClientGroupUser",
                column: "UsersId");

            migrationBuilder.Sql(
@"ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;
");

            migrationBuilder.Sql(
@"CREATE OR REPLACE FUNCTION public.procedure_get_visit(
	p_doctor bigint,
	p_company bigint,
	p_state visit_state,
	p_code character varying,
	p_kind bigint,
	p_human text,
	p_begindate timestamp without time zone,
	p_begintime timestamp without time zone,
	p_enddate timestamp without time zone,
	p_endtime timestamp without time zone,
	p_allbranches boolean,
	p_user_branch bigint,
	p_branch bigint,
	p_is_sort boolean,
	p_for_filter boolean,
	p_pager_orders boolean,
	p_pager_page_number integer,
	p_pager_page_size integer,
	p_pager_distinct_col character varying,
	p_pager_sort_asc boolean,
	p_pager_sort_prop character varying)
    RETURNS TABLE(def boolean, doctor_id bigint, doctor_name character varying, company_id bigint, branch_id bigint, branch_name character varying, client_id bigint, client_name character varying, code character varying, ref_code character varying, ""timestamp"" timestamp without time zone, begin_date timestamp without time zone, begin_time timestamp without time zone, end_date timestamp without time zone, end_time timestamp without time zone, visit_state visit_state, visit_id bigint, data_kind character varying, cost double precision) 
    LANGUAGE 'sql'
    COST 100
    STABLE PARALLEL UNSAFE
    ROWS 1000

AS $BODY$
with vd as (
		SELECT doc.first_name || ' ' || doc.last_name AS doctor_name, doc.visit_number_state, 
		   doc.begin_date AS doc_begin_date, doc.begin_time AS doc_begin_time, 
		   doc.end_date AS doc_end_date, doc.end_time AS doc_end_time, doc.human AS visit_human,
		   doc.code AS visit_code, doc.ref_code AS visit_ref_code, doc.timestamp AS visit_timestamp, 
		   doc.doctor_id, doc.visit_id, doc.header_id, doc.company_id, comp.name AS company_name,
		   doc.branch_id, bran.name AS branch_name,
		   doc.client_id, JSON_extract_path_text(cex.properties, 'FirstName'::text, true) || ' ' ||
		   JSON_extract_path_text(cex.properties, 'LastName'::text, true) AS client_name
		   FROM docvisits doc
		   INNER JOIN companies comp ON comp.id = doc.company_id AND comp.deleted = FALSE AND comp.discriminator = 'Company'::text
		   INNER JOIN branches bran ON bran.id = doc.branch_id AND bran.deleted = FALSE
		   LEFT OUTER JOIN clientexs cex ON cex.id = doc.client_id AND cex.deleted = FALSE AND cex.discriminator = 'ClientEx'::text
		   WHERE doc.deleted = FALSE AND doc.discriminator = 'VisitHeader'::text AND
		   (
		   		p_doctor IS NULL 
				OR doc.doctor_id = p_doctor 
		   ) 
		   AND (
		   		p_company IS NULL 
				OR doc.company_id = p_company
		   ) 
		   AND (
		   		p_state IS NULL 
				OR doc.visit_number_state = p_state
		   ) 
		   AND (
		   		p_code IS NULL
				OR (
					doc.code IS NOT NULL 
					AND doc.code LIKE ('%' || p_code || '%')
		   		)
		   )
		   AND
		   (
		   		p_kind IS NULL
				OR EXISTS (SELECT posvisitheaderkind_0.header_id, posvisitheaderkind_0.kind_id
				FROM posvisitheaderkinds AS posvisitheaderkind_0 WHERE posvisitheaderkind_0.header_id=doc.header_id
				AND posvisitheaderkind_0.kind_id = p_kind)
			)
		   AND (
		   		(p_begindate IS NULL 
				 	OR doc.begin_date >= p_begindate) 
				AND (p_begintime IS NULL 
					 OR doc.begin_time >= p_begintime) 
				AND (p_enddate IS NULL 
					 OR doc.end_date <= p_enddate) 
				AND (p_endtime IS NULL 
					 OR doc.end_time <= p_endtime)
			) 
		   AND(
		   		p_human IS NULL
				OR (
					doc.human IS NOT NULL 
					AND doc.human LIKE ('%' || p_human || '%')
				)
			)
		   AND (
		   		(p_allbranches = FALSE 
				 	AND p_user_branch = doc.branch_id) 
				OR (p_allbranches = TRUE 
					AND (p_branch IS NULL 
						 OR doc.branch_id = p_branch))
			)
)

select vd.visit_number_state = 4 as def, 
p.id as doctor_id, p.name as doctor_name, p.company_id, vd.branch_id, vd.branch_name,
vd.client_id, vd.client_name,
vd.visit_code as code, vd.visit_ref_code as ref_code, vd.visit_timestamp as timestamp,
vd.doc_begin_date as begin_date, vd.doc_begin_time as begin_time, vd.doc_end_date as end_date, vd.doc_end_time as end_time,
vd.visit_number_state as visit_state, vd.visit_id, 
vk.name as data_kind, vi.cost as cost
from vd 
left join users as p on p.id = vd.doctor_id
left join visits as vi on vd.visit_id = vi.id
left join posvisitheaderkinds as vack on vack.header_id = vd.header_id
left join posvisitkinds as vk on vk.id = vack.kind_id
where
(vi.id is null or (vi.timestamp is null or vi.timestamp= (select max(b.timestamp) from visits b where b.header_id = vd.header_id)))
and case when p_is_sort is null OR p_is_sort = true then vack.id is not null or vack.id is null else true end
order by 1 desc, 9 asc, vi.timestamp asc;
$BODY$;"
            );
        }

        /// <summary>
        /// Entity Framework Core calls this when the database is migrated to a target earlier than
        /// this id. With no operations queued, reverting only deletes this migration's history row,
        /// and any older migration being reverted after it finds the schema exactly as it was
        /// before this step was applied. Any change added to Up needs a matching reversal here, or
        /// a round trip of apply and revert would leave the schema different from where it started.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // This body was written for another product's database (a clinic system's client groups, balances and visits); this schema has
            // none of it, so the step records its id and changes nothing.
            return;

            migrationBuilder.DropTable(
                name: "ClientGroupUser");

            migrationBuilder.Sql(
@"ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone, boolean)
OWNER TO postgres;

ALTER FUNCTION update_client_balance(bigint, numeric, character varying, boolean, character varying, character varying, double precision, integer, integer, character varying, timestamp without time zone, timestamp without time zone)
OWNER TO postgres;
");
            
            migrationBuilder.Sql(
@"CREATE OR REPLACE FUNCTION public.procedure_get_visit(
	p_doctor bigint,
	p_company bigint,
	p_state visit_state,
	p_code character varying,
	p_kind bigint,
	p_human text,
	p_begindate timestamp without time zone,
	p_begintime timestamp without time zone,
	p_enddate timestamp without time zone,
	p_endtime timestamp without time zone,
	p_allbranches boolean,
	p_user_branch bigint,
	p_branch bigint,
	p_is_sort boolean)
    RETURNS TABLE(def boolean, doctor_id bigint, doctor_name character varying, company_id bigint, branch_id bigint, branch_name character varying, client_id bigint, client_name character varying, code character varying, ref_code character varying, ""timestamp"" timestamp without time zone, begin_date timestamp without time zone, begin_time timestamp without time zone, end_date timestamp without time zone, end_time timestamp without time zone, visit_state visit_state, visit_id bigint, data_kind character varying, cost double precision) 
    LANGUAGE 'sql'
    COST 100
    STABLE PARALLEL UNSAFE
    ROWS 1000

AS $BODY$
with vd as (
		SELECT doc.first_name || ' ' || doc.last_name AS doctor_name, doc.visit_number_state, 
		   doc.begin_date AS doc_begin_date, doc.begin_time AS doc_begin_time, 
		   doc.end_date AS doc_end_date, doc.end_time AS doc_end_time, doc.human AS visit_human,
		   doc.code AS visit_code, doc.ref_code AS visit_ref_code, doc.timestamp AS visit_timestamp, 
		   doc.doctor_id, doc.visit_id, doc.header_id, doc.company_id, comp.name AS company_name,
		   doc.branch_id, bran.name AS branch_name,
		   doc.client_id, JSON_extract_path_text(cex.properties, 'FirstName'::text, true) || ' ' ||
		   JSON_extract_path_text(cex.properties, 'LastName'::text, true) AS client_name
		   FROM docvisits doc
		   INNER JOIN companies comp ON comp.id = doc.company_id AND comp.deleted = FALSE AND comp.discriminator = 'Company'::text
		   INNER JOIN branches bran ON bran.id = doc.branch_id AND bran.deleted = FALSE
		   LEFT OUTER JOIN clientexs cex ON cex.id = doc.client_id AND cex.deleted = FALSE AND cex.discriminator = 'ClientEx'::text
		   WHERE doc.deleted = FALSE AND doc.discriminator = 'VisitHeader'::text AND
		   (
		   		p_doctor IS NULL 
				OR doc.doctor_id = p_doctor 
		   ) 
		   AND (
		   		p_company IS NULL 
				OR doc.company_id = p_company
		   ) 
		   AND (
		   		p_state IS NULL 
				OR doc.visit_number_state = p_state
		   ) 
		   AND (
		   		p_code IS NULL
				OR (
					doc.code IS NOT NULL 
					AND doc.code LIKE ('%' || p_code || '%')
		   		)
		   )
		   AND
		   (
		   		p_kind IS NULL
				OR EXISTS (SELECT posvisitheaderkind_0.header_id, posvisitheaderkind_0.kind_id
				FROM posvisitheaderkinds AS posvisitheaderkind_0 WHERE posvisitheaderkind_0.header_id=doc.header_id
				AND posvisitheaderkind_0.kind_id = p_kind)
			)
		   AND (
		   		(p_begindate IS NULL 
				 	OR doc.begin_date >= p_begindate) 
				AND (p_begintime IS NULL 
					 OR doc.begin_time >= p_begintime) 
				AND (p_enddate IS NULL 
					 OR doc.end_date <= p_enddate) 
				AND (p_endtime IS NULL 
					 OR doc.end_time <= p_endtime)
			) 
		   AND(
		   		p_human IS NULL
				OR (
					doc.human IS NOT NULL 
					AND doc.human LIKE ('%' || p_human || '%')
				)
			)
		   AND (
		   		(p_allbranches = FALSE 
				 	AND p_user_branch = doc.branch_id) 
				OR (p_allbranches = TRUE 
					AND (p_branch IS NULL 
						 OR doc.branch_id = p_branch))
			)
)

select vd.visit_number_state = 4 as def, 
p.id as doctor_id, p.name as doctor_name, p.company_id, vd.branch_id, vd.branch_name,
vd.client_id, vd.client_name,
vd.visit_code as code, vd.visit_ref_code as ref_code, vd.visit_timestamp as timestamp,
vd.doc_begin_date as begin_date, vd.doc_begin_time as begin_time, vd.doc_end_date as end_date, vd.doc_end_time as end_time,
vd.visit_number_state as visit_state, vd.visit_id, vack.header_id, 
vack.kind_id, vk.name as data_kind, vi.cost as cost
from vd 
left join users as p on p.id = vd.doctor_id
left join visits as vi on vd.visit_id = vi.id
left join posvisitheaderkinds as vack on vack.header_id = vd.header_id
left join posvisitkinds as vk on vk.id = vack.kind_id
where
(vi.id is null or (vi.timestamp is null or vi.timestamp= (select max(b.timestamp) from visits b where b.header_id = vd.header_id)))
and case when p_is_sort is null OR p_is_sort = true then vack.id is not null or vack.id is null else true end
order by 1 desc, 9 asc, vi.timestamp asc;
$BODY$;"
            );
        }
    }
}
