/*
 * Client record with card and contact details and an optional Sale value. IsValid checks only that
 * Id is set and returns the instance when it is.
 */
using Dralaza.Pos.Entities.Contracts;
using Dralaza.Pos.Framework.Exceptions;
using Dralaza.Pos.Framework.Extensions;
using Dralaza.Pos.Framework.Validation;

namespace Dralaza.Pos.Entities;

public class Client : IEntity
{
  public Guid Id { get; set; }
  public string Name { get; set; }
  public string Code { get; set; }
  public string CardNumber { get; set; }
  public string PhoneNumber { get; set; }
  /// <summary>
  /// BirthDate is a plain string, so no date parsing or check happens on it.
  /// </summary>
  public string BirthDate { get; set; }
  public double? Sale { get; set; }
  public bool Active { get; set; }

  public IEntity IsValid(bool close = false)
  {
    Dictionary<string, string> errors = new Dictionary<string, string>();

    if (Id.IsNullOrEmpty()) errors.Add("Id", ValidationMessage.Required());

    if (errors.Any()) throw new DralazaPosValidationException(errors);

    return this;
  }
}
