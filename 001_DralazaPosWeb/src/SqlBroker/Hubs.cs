using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;

namespace Dralaza.Pos.Web.SqlBroker
{
    /// <summary>
    /// Kitchen screens connect with ?deviceId=...; each is put in its device's group, and the
    /// display-line changes for that device arrive as "OrderScreenHub" messages.
    /// </summary>
    public class OrderScreenHub : Hub
    {
        public override async Task OnConnectedAsync()
        {
            var deviceId = Context.GetHttpContext()?.Request.Query["deviceId"].ToString();
            if (!string.IsNullOrEmpty(deviceId))
                await Groups.AddToGroupAsync(Context.ConnectionId, deviceId);
            await base.OnConnectedAsync();
        }
    }

    /// <summary>Customer-facing mirror screens; the order being served arrives as "OrderScreenMirrorHub".</summary>
    public class OrderScreenMirrorHub : Hub
    {
    }
}
