/*
 * Message kinds for broker traffic: a single sale, a batch of sales, or a batch of articles.
 */
namespace Dralaza.Pos.Data.MessageBroker.Models
{
    public enum MessageType
    {
        SALE,
        BATCHSALES,
        BATCHARTICLES
    }
}
