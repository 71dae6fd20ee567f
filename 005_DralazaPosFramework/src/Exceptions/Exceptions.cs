using System;
using System.Collections.Generic;

namespace Dralaza.Pos.Framework.Exceptions
{
    /// <summary>
    /// A failure with no more specific kind; the error middleware answers it with 500.
    /// </summary>
    public class DralazaGeneralException : Exception
    {
        public DralazaGeneralException(string message) : base(message) { }
    }

    /// <summary>
    /// The request cannot be served as asked; answered with 400.
    /// </summary>
    public class DralazaPosBadRequestException : Exception
    {
        public DralazaPosBadRequestException(string message) : base(message) { }
    }

    /// <summary>
    /// The request clashes with data already stored; answered with 409.
    /// </summary>
    public class DralazaPosConflictException : Exception
    {
        public DralazaPosConflictException(string message) : base(message) { }
    }

    /// <summary>
    /// The asked record does not exist; answered with 404.
    /// </summary>
    public class DralazaPosNotFoundException : Exception
    {
        public DralazaPosNotFoundException(string message) : base(message) { }
    }

    /// <summary>
    /// One or more fields failed validation; Errors maps each field to its message. Answered with 422.
    /// </summary>
    public class DralazaPosValidationException : Exception
    {
        public Dictionary<string, string> Errors { get; }

        public DralazaPosValidationException(Dictionary<string, string> errors) : base("Validation failed")
        {
            Errors = errors;
        }
    }

    /// <summary>
    /// The device holds no valid licence; answered with 403.
    /// </summary>
    public class LicenceException : Exception
    {
        public LicenceException(string message) : base(message) { }
    }

    /// <summary>
    /// A successful outcome carrying a value.
    /// </summary>
    public class OkResult<T>
    {
        public bool Success => true;
        public T Value { get; }

        public OkResult(T value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// A failed outcome with no value.
    /// </summary>
    public class ErrorResult
    {
        public bool Success => false;
    }
}
