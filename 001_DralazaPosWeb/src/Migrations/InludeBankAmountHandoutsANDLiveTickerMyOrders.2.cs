using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    [DbContext(typeof(PosDbContext))]
    [Migration("20200728111552_InludeBankAmountHandoutsANDLiveTickerMyOrders")]
    public partial class InludeBankAmountHandoutsANDLiveTickerMyOrders : Migration
    {
    }
}
