/*
 * Holds one menu node for the web layer, linked to a parent through ParentId and Parent and
 * carrying its child menus and menu items; IsValid checks only the name length and reports a
 * failure by throwing.
 */
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using Dralaza.Pos.Web.Models.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Web.Models
{
    public class MenuModel : BaseModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
        public MenuModel Parent { get; set; }
        public string Icon { get; set; }
        public int Order { get; set; }
        public bool Active { get; set; }
        public bool? Staff { get; set; }
        public bool? Barcode { get; set; }
        public IEnumerable<MenuModel> Children { get; set; }
        public IEnumerable<MenuItemModel> MenuItems { get; set; }

        /// <summary>
        /// The close flag is ignored here, so the same check runs in either mode, and the instance
        /// itself is returned so calls can be chained.
        /// </summary>
        public override BaseModel IsValid(bool close = false)
        {
            var errors = new Dictionary<string, string>();

            if (Name.IsLongerThan(255)) errors.Add("Name", ValidationMessage.LongerThan(255));
            if (errors.Any()) throw new DralazaPosValidationException(errors);

            return this;
        }
    }
}
