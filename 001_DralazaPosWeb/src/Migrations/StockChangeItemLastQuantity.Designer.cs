using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Metadata;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations {
    public partial class StockChangeItemLastQuantity : Migration {
        /// <summary>
        /// EF Core creates migrations by reflection, so this public parameterless constructor must
        /// stay and take no arguments.
        /// </summary>
        public StockChangeItemLastQuantity() {
        }
    }
}
