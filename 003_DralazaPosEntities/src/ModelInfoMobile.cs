/*
 * Minimal Id and Name pair; here the Id is not nullable.
 */
using System;

namespace Dralaza.Pos.Entities
{
    public class ModelInfoMobile
    {
        public Guid Id { get; set; }
        public String Name { get; set; }
    }
}
