using Microsoft.EntityFrameworkCore.Migrations;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class ConfigPrinterNameTicket : Migration
    {
        /// <summary>
        /// Empty constructor; the migration's steps live in the other partial files.
        /// </summary>
        public ConfigPrinterNameTicket()
        {
        }
    }
}
