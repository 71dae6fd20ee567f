/*
 * Pairs a string payload with a document Guid and its own Id.
 */
using System;

namespace Dralaza.Pos.Web.Models
{
    public class PaymentHistoryModel
    {
        public Guid Id { get; set; }

        public Guid DocumentId { get; set; }

        public string Payload { get; set; }
    }
}
