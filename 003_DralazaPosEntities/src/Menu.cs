/*
 * Activatable menu entity that forms a tree: ParentId and Parent point up, Children point down,
 * and MenuItems link the menu to products. Order is an int position, and Staff and Barcode are
 * nullable flags.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dralaza.Pos.Entities
{
    public class Menu : IActivatableEntity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? ParentId { get; set; }
        public Menu Parent { get; set; }
        public string Icon { get; set; }
        public int Order { get; set; }
        public bool Active { get; set; }
        public bool? Staff { get; set; }
        public bool? Barcode { get; set; }
        public IEnumerable<Menu> Children { get; set; }
        public IEnumerable<MenuItem> MenuItems { get; set; }
        /// <summary>
        /// Requires Id and caps Name at 255 characters. Parent, Children and MenuItems are not
        /// examined, so validating one menu does not validate its tree.
        /// </summary>
        public IEntity IsValid(bool close = false)
        {
            var validationResult = new Dictionary<string, string>();
            if (Id.IsNullOrEmpty())
            {
                validationResult.Add("Id", ValidationMessage.Required());
            }
            if (Name.IsLongerThan(255))
            {
                validationResult.Add("Name", ValidationMessage.LongerThan(255));
            }
            if (validationResult.Any())
            {
                throw new DralazaPosValidationException(validationResult);
            }
            return this;
        }
    }
}
