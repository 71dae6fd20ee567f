/*
 * Groups a menu's own fields with a list of its items in MenuItemsFetchModel form. This is the
 * nested counterpart of MenuFetchFlatModel.
 */
using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Entities
{
    public class MenuFetchModel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }        
        public string Icon { get; set; }        
        public bool? Staff { get; set; }
        public bool? Barcode { get; set; }
        public bool Active { get; set; }
        public List<MenuItemsFetchModel> MenuItems { get; set; }
    }
}
