/*
 * Declares one send call taking recipient and content, returning an untyped object.
 */
#nullable enable
using Twilio.Types;
using Twilio.Rest.Api.V2010.Account;

namespace Dralaza.Pos.Services.Contracts
{
    public interface ISMSService
    {
        object SendSMS(string to, string Content);
    }
}
