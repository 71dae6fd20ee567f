/*
 * Flattens model state into a fixed message plus a list of key and message pairs.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Dralaza.Pos.Web.Validation
{
    public class ValidationResultModel
    {
        public string Message { get; }
        public List<ValidationError> Errors { get; }

        public ValidationResultModel(ModelStateDictionary state)
        {
            Message = "Validation failed";
            // Each key yields one entry per error, so a key with no errors adds nothing and a key
            // with two errors appears twice.
            Errors = state.Keys
              .SelectMany(key => state[key].Errors.Select(error => new ValidationError(key, error.ErrorMessage)))
              .ToList();
        }
    }
}
