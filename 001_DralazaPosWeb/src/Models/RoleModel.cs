/*
 * Holds a role's Id, name and normalized name; Id carries a Required data annotation.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dralaza.Pos.Web.Models
{
    public class RoleModel
    {
        [Required]
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NormalizedName { get; set; }
    }
}
