/*
 * Catches any exception thrown further down the ASP.NET Core request pipeline and turns it into a
 * JSON error reply. Invoke passes the request on. On failure it hands the exception to
 * HandleExceptionAsync, unwrapping it first when it is a single-item AggregateException.
 * HandleExceptionAsync picks a status code from the exception's type and writes an Error body that
 * carries the exception message.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Dralaza.Pos.Framework.Exceptions;
using System.Threading.Tasks;

namespace Dralaza.Pos.Web.Middlewares
{
    public class ErrorHandlingMiddleware
    {
        /// <summary>
        /// The next component of the pipeline, supplied when the middleware is built; every request
        /// is forwarded to it unchanged.
        /// </summary>
        private readonly RequestDelegate next;

        public ErrorHandlingMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            try
            {
                await next(context);
            }
            catch (Exception ex)
            {
                // A service that waits on a task (.Result) wraps the error it throws; answer that error.
                await HandleExceptionAsync(context, ex is AggregateException wrapped && wrapped.InnerExceptions.Count == 1 ? wrapped.InnerException : ex);
            }
        }

        private static Task HandleExceptionAsync(HttpContext context, Exception exception)
        {
            // Any exception type not matched below keeps 500. The checks run top to bottom and the
            // first match wins, so if one listed type derived from another, the branch checked
            // earlier would decide its code.
            int code = (int)System.Net.HttpStatusCode.InternalServerError;
            Error error = new Error { Message = exception.Message };
            if (exception is DralazaPosNotFoundException)
            {
                code = (int)System.Net.HttpStatusCode.NotFound;
            }
            else if (exception is DralazaPosValidationException)
            {
                code = (int)System.Net.HttpStatusCode.UnprocessableEntity;
                // Only validation failures fill Errors; for every other status it stays null.
                error.Errors = ((DralazaPosValidationException)exception).Errors;
            }
            else if (exception is DralazaPosConflictException)
            {
                code = (int)System.Net.HttpStatusCode.Conflict;
            }
            else if (exception is DralazaPosBadRequestException)
            {
                code = (int)System.Net.HttpStatusCode.BadRequest;
            }
            else if (exception is Dralaza.Pos.Framework.Exceptions.LicenceException)
            {
                code = (int)System.Net.HttpStatusCode.Forbidden;
            }
            string result = JsonConvert.SerializeObject(error);

            // Content type and status are set before the body is written, because writing the body
            // starts the response.
            context.Response.ContentType = "application/json";
            context.Response.StatusCode = code;

            return context.Response.WriteAsync(result);
        }

        /// <summary>
        /// Shape of the JSON error body: Message for every error, Errors only for the 422 case.
        /// </summary>
        private class Error
        {
            public string Message { get; set; }
            public Dictionary<string, string> Errors { get; set; }
        }

    }
}
