/*
 * Describes a licence by identifier, type, From and To dates, and an active flag.
 */
using System;

namespace Dralaza.Pos.Entities
{   
    public class LicenceInfo
    {
        public Guid Id { get; set; }
        public String Type { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public bool Active { get; set; }
    }
}
