using Dralaza.Pos.Services.Contracts;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
    }
}
