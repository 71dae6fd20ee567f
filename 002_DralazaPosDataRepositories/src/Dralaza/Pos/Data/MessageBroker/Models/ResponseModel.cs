/*
 * Broker response envelope: status code, optional message type, a response or error payload, and
 * an ETag string.
 */
namespace Dralaza.Pos.Data.MessageBroker.Models
{
    public class ResponseModel
    {
        public int StatusCode { get; set; }
        public MessageType? Type { get; set; }
        public object? Response { get; set; }
        public object? Error { get; set; }
        public string? ETag { get; set; }
    }
}
