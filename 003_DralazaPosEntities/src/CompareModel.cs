/*
 * Pairs a current and a last list of Guid identifiers.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class CompareModel
    {
        public List<Guid> current { get; set; }
        public List<Guid> last { get; set; }
    }
}
