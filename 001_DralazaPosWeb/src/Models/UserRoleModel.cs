/*
 * Links one user to one role by their identifiers, both marked Required for data-annotations
 * validation.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Dralaza.Pos.Web.Models
{
    public class UserRoleModel
    {
        public Guid Id { get; set; }

        [Required]
        public Guid UserId { get; set; }

        [Required]
        public Guid RoleId { get; set; }
    }
}
