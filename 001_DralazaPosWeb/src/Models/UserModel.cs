/*
 * Carries a user account's username, password, PIN, push token, role, point-of-sale identifiers,
 * permission flags, status flags, creation date and email. It does no validation of its own.
 */
using Newtonsoft.Json;
using System;

namespace Dralaza.Pos.Web.Models
{
    public class UserModel
    {
        public Guid Id { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string PushToken { get; set; }

        public string Pin { get; set; }

        public bool Active { get; set; }

        public string Role { get; set; }

        public string PosValue { get; set; }

        public string PosId { get; set; }

        public bool Deleted { get; set; }

        public bool FreeTablePermission { get; set; }

        public bool DisplayControllerPermission { get; set; }

        public DateTime? CreatedDate { get; set; }

        public string Email { get; set; }
    }
}
