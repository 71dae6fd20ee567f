/*
 * Holds a POS id, a list of IP strings and a port, with no validation.
 */
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models
{
    public class PosConfigModel
    {
        public string PosId { get; set; }
        public List<string> IP { get; set; }
        public string Port { get; set; }
    }
}
