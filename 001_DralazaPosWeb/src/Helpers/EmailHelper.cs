using System.IO;
using System.Net.Mail;
using Dralaza.Pos.Framework.Utils;

namespace Dralaza.Pos.Web.Helpers
{
    /// <summary>The mails the back office sends: plain messages and the stock report as a PDF.</summary>
    public static class EmailHelper
    {
        public static void SendEmail(string to, string body, string subject) => Email.Send(to, body, subject);

        public static void SendStockReport(string to, string body, string subject, MemoryStream pdf)
        {
            var copy = new MemoryStream(pdf.ToArray());
            Email.Send(to, body, subject, new[] { new Attachment(copy, "stock-report.pdf", "application/pdf") });
        }
    }
}
