/*
 * Pairs one product item model with a collection of product models, without validation.
 */
using Dralaza.Pos.Entities;
using System.Collections.Generic;

namespace Dralaza.Pos.Web.Models;

public class DynamicComboModel
{
    public ProductItemModel ProductItem { get; set; }
    public IEnumerable<ProductModel> Products { get; set; }
}
