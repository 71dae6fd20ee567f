/*
 * Pairs a PosValue with a PosId, the same two strings that UserModel carries.
 */
using Newtonsoft.Json;

namespace Dralaza.Pos.Web.Models
{
    public class VerifyDeviceModel
    {
        public string PosValue { get; set; }

        public string PosId { get; set; }
    }
}
