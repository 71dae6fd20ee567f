/*
 * Carries one model-state error message and the key it belongs to, for the JSON error body.
 */
using Newtonsoft.Json;

namespace Dralaza.Pos.Web.Validation
{
    public class ValidationError
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Field { get; }
        public string Message { get; set; }

        public ValidationError(string field, string message)
        {
            // An empty key becomes null, so Newtonsoft leaves Field out of the JSON rather than
            // writing an empty string.
            Field = field != string.Empty ? field : null;
            Message = message;
        }
    }
}
