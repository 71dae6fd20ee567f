/*
 * Reply envelope for an RPC request: status code, body or error, and a tag.
 */
using System;

namespace Dralaza.Pos.Web.Server.DTO
{
    public class ResponseDTO
    {
        public Int32 StatusCode { get; set; }
        public object Response { get; set; }
        public object Error { get; set; }
        public string ETag { get; set; }
    }
}
