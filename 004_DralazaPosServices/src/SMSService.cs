/*
 * Sends a text message through Twilio, using the account SID, secret and sender number from the
 * first stored POS configuration. It reports the outcome as an anonymous object with status and
 * message instead of throwing.
 */
using Dralaza.Pos.Data.Repositories.Contracts;
using Dralaza.Pos.Services.Contracts;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace Dralaza.Pos.Services
{
    public class SMSService : ISMSService
    {
        private readonly IPosConfigurationRepository _posConfigurationRepository;
        public SMSService(IPosConfigurationRepository posConfigurationRepository)
        {
            _posConfigurationRepository = posConfigurationRepository;
        }
        public dynamic SendSMS(string to, string Content)
        {
            try {
                // Only the first configuration record is used; if none exists, reading its fields
                // on the next line throws, and that becomes a failed result below.
                var posConfiguration = _posConfigurationRepository.Search(null).FirstOrDefault();
                string twilioSid = posConfiguration.TwilioSID;
                string twilioSecret = posConfiguration.TwilioSecret;
                TwilioClient.Init(twilioSid, twilioSecret);
                MessageResource messageResource;
                PhoneNumber _from = new PhoneNumber(posConfiguration.TwilioNumber);

                string msg = Content;

                messageResource = MessageResource.Create(
                  to: new PhoneNumber(to),
                  from: _from,
                  body: msg
                );

            } catch (Exception ex) {
                return new { status = false, message = ex.Message };
            }

            return new { status = true, message = "" };
        }
    }

}
