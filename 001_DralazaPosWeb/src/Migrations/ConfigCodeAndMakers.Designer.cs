namespace Dralaza.Pos.Web.Migrations;


using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Newtonsoft.Json.Linq;
using Dralaza.Pos.Data;

public partial class ConfigCodeAndMakers : Migration
{
}
