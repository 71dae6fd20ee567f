using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Dralaza.Pos.Data;

#nullable disable

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20220516085600_PriceListNewFields")]
    public partial class PriceListNewFields : Migration
    {
        /// <summary>
        /// Partial class; Up/Down operations and the model snapshot live in other parts with the
        /// same name.
        /// </summary>
        public PriceListNewFields()
        {
        }
    }
}
