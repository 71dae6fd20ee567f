using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;
namespace Dralaza.Pos.Web.Migrations;
using Dralaza.Pos.Data;

public partial class MakerRemoveSomeFields : Migration { }
