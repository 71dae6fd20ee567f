/*
 * Wraps model state in an object result whose body is the flattened error list and whose status is
 * 422 Unprocessable Entity.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Dralaza.Pos.Web.Validation
{
    public class ValidationFailedResult : ObjectResult
    {
        public ValidationFailedResult(ModelStateDictionary value)
          : base(new ValidationResultModel(value))
        {
            StatusCode = StatusCodes.Status422UnprocessableEntity;
        }
    }
}
