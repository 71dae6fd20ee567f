using System;
using System.Collections.Generic;
using System.Net.Mail;

namespace Dralaza.Pos.Framework.Utils
{
    /// <summary>
    /// Sends HTML mail through the SMTP server the settings name: DRALAZA_SMTP_HOST (default
    /// localhost), DRALAZA_SMTP_PORT (default 25) and DRALAZA_SMTP_FROM as the sender.
    /// </summary>
    public static class Email
    {
        public static void Send(string to, string body, string subject) => Send(to, body, subject, null);

        /// <summary>to may list several addresses separated by ',' or ';'.</summary>
        public static void Send(string to, string body, string subject, IEnumerable<Attachment> attachments)
        {
            using var message = new MailMessage
            {
                From = new MailAddress(Environment.GetEnvironmentVariable("DRALAZA_SMTP_FROM") ?? "pos@localhost"),
                Subject = subject,
                Body = body,
                IsBodyHtml = true
            };
            foreach (var address in (to ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                message.To.Add(address);
            foreach (var attachment in attachments ?? Array.Empty<Attachment>())
                message.Attachments.Add(attachment);

            using var client = new SmtpClient(Environment.GetEnvironmentVariable("DRALAZA_SMTP_HOST") ?? "localhost",
                int.TryParse(Environment.GetEnvironmentVariable("DRALAZA_SMTP_PORT"), out var port) ? port : 25);
            client.Send(message);
        }
    }
}
