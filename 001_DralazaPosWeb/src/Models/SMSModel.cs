/*
 * Carries a text message's recipient and content as two plain strings.
 */
using Newtonsoft.Json;

namespace Dralaza.Pos.Web.Models
{
    public class SMSModel
    {
        public string To { get; set; }

        public string Content { get; set; }
    }
}
