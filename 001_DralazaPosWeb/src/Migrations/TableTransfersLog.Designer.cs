using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20250514090455_TableTransfersLog")]
    public partial class TableTransfersLog : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "TableTransfersLog",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    FromEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    ToEmployeeId = table.Column<Guid>(type: "uuid", nullable: false),
                    FromTableId = table.Column<Guid>(type: "uuid", nullable: false),
                    ToTableId = table.Column<Guid>(type: "uuid", nullable: false),
                    SalesOrderId = table.Column<Guid>(type: "uuid", nullable: false),
                    Date = table.Column<DateTime>(type: "timestamp without time zone", nullable: false),
                    Reason = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_TableTransfersLog", x => x.Id);
                    table.ForeignKey(
                        name: "FK_TableTransfersLog_Documents_SalesOrderId",
                        column: x => x.SalesOrderId,
                        principalTable: "Documents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_TableTransfersLog_Employees_FromEmployeeId",
                        column: x => x.FromEmployeeId,
                        principalTable: "Employees",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_TableTransfersLog_Employees_ToEmployeeId",
                        column: x => x.ToEmployeeId,
                        principalTable: "Employees",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_TableTransfersLog_Tables_FromTableId",
                        column: x => x.FromTableId,
                        principalTable: "Tables",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_TableTransfersLog_Tables_ToTableId",
                        column: x => x.ToTableId,
                        principalTable: "Tables",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            migrationBuilder.CreateIndex(
                name: "IX_TableTransfersLog_FromEmployeeId",
                table: "TableTransfersLog",
                column: "FromEmployeeId");

            migrationBuilder.CreateIndex(
                name: "IX_TableTransfersLog_FromTableId",
                table: "TableTransfersLog",
                column: "FromTableId");

            migrationBuilder.CreateIndex(
                name: "IX_TableTransfersLog_SalesOrderId",
                table: "TableTransfersLog",
                column: "SalesOrderId");

            migrationBuilder.CreateIndex(
                name: "IX_TableTransfersLog_ToEmployeeId",
                table: "TableTransfersLog",
                column: "ToEmployeeId");

            migrationBuilder.CreateIndex(
                name: "IX_TableTransfersLog_ToTableId",
                table: "TableTransfersLog",
                column: "ToTableId");
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "TableTransfersLog");
        }

    }
}
