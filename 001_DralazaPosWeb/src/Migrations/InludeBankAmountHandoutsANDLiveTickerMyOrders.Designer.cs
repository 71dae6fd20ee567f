using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Dralaza.Pos.Data;

namespace Dralaza.Pos.Web.Migrations
{
    public partial class InludeBankAmountHandoutsANDLiveTickerMyOrders : Migration
    {
    }
}
