using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class ConfigDamagesLiveTicker : Migration
    {
        /// <summary>
        /// Empty constructor; the migration steps live in other partial declarations of this class.
        /// </summary>
        public ConfigDamagesLiveTicker()
        {
        }
    }
}
