/*
 * Minimal employee projection: an optional identifier and a name.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class EmployeeMobile
    {
        public Guid? Id { get; set; }
        public String Name { get; set; }
    }
}
