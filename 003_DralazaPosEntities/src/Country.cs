/*
 * Country record with its currency name, code and symbol. IsValid performs no checks and always
 * returns the same instance, so any Country passes validation.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities;

public class Country : IEntity
{
  public Guid Id { get; set; }
  public string Name { get; set; }
  public string Code { get; set; }
  public string Currency { get; set; }
  public string CurrencyCode { get; set; }
  public string CurrencySymbol { get; set; }

  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    return this;
  }
}
