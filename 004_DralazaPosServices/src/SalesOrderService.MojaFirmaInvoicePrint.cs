/*
 * Builds an ESC/POS byte stream for a fiscal invoice receipt from a dynamic response object and
 * sends it to a network printer. The printer's host and port come from the fiscal printer's Port
 * setting. The receipt is laid out in a fixed order: header lines, invoice id, item lines, grand
 * total, tax breakdown, payment and seller details, fiscal identifiers, a QR code, then a feed and
 * cut. Every emitter call only yields bytes, and nothing reaches the printer until one combined
 * write at the end.
 */
using ESCPOS_NET;
using ESCPOS_NET.Emitters;
using ESCPOS_NET.Utilities;
using Twilio;
using Twilio.Rest.Api.V2010.Account;
using Newtonsoft.Json;
using Dralaza.Pos.Services.Contracts;
using Dralaza.Pos.Entities;
using Dralaza.Pos.Data;
using Newtonsoft.Json.Linq;

namespace Dralaza.Pos.Services
{
    public partial class SalesOrderService : ISalesOrderService
    {
        /// <summary>
        /// Throws when no fiscal printer is configured or the selected printer entry is blank. The
        /// response must carry header and items arrays plus taxes, totals, payment_method, seller
        /// and qr members.
        /// </summary>
        public void PrintFiscalInvoiceMojaFirma(List<SalesOrderItem> items, SalesOrder salesOrder, PosConfiguration configuration, dynamic response)
        {
            if (configuration.FiscalPrinter == null)
                throw new Exception("Set Fiscal Printer to Configuration");

            var printerHostParams = configuration.FiscalPrinter.Port.Split("-")[_posConfig.configIndex-1];

            if (string.IsNullOrWhiteSpace(printerHostParams))
                throw new Exception("Set Fiscal Printer parameters IP;port");

            // The entry must be "host;port". A missing port segment throws
            // IndexOutOfRangeException, and a non-numeric port makes int.Parse throw
            // FormatException.
            var hparams = printerHostParams.Split(";");

            NetworkPrinter printer = new NetworkPrinter(hparams[0], int.Parse(hparams[1]), true);

            printer.StatusChanged += StatusChanged;

            EPSON e = new EPSON();

            // Separator rule of 48 underscores, reused between every section.
            string crtica = $"________________________________________________";

            // Header and items are re-parsed from their JSON text so they can be enumerated.
            // Parsing throws if either is not a JSON array.
            JArray billHeader = JArray.Parse(response.header.ToString());
            JArray billItems = JArray.Parse(response.items.ToString());

            // Alignment and style commands affect the lines that follow them, so the order of
            // entries in this list decides the layout.
            List<byte[]> billBytes = new List<byte[]>();
            billBytes.Add(e.CenterAlign());
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.SetStyles(PrintStyle.DoubleHeight));
            billBytes.AddRange(billHeader.Select(h => e.PrintLine(h.ToString())).ToList());
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.SetStyles(PrintStyle.Bold | PrintStyle.DoubleHeight));
            billBytes.Add(e.PrintLine(string.Format("Racun {0}", (string)(response.id))));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(crtica));
            billBytes.Add(e.SetStyles(PrintStyle.None));
            billBytes.Add(e.LeftAlign());
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine("Kolicina x Cijena    Stopa    Popust    Iznos"));
            billBytes.Add(e.SetStyles(PrintStyle.Bold | PrintStyle.DoubleHeight));
            billBytes.Add(e.PrintLine(crtica));
            billBytes.Add(e.SetStyles(PrintStyle.Bold));

            // Each item prints its name bold and left-aligned, then a plain right-aligned detail
            // line. A missing rebate prints as "0%", while other missing fields print as empty
            // text.
            billItems.ToList().ForEach(g => 
            {
                billBytes.Add(e.LeftAlign());
                billBytes.Add(e.SetStyles(PrintStyle.Bold));
                billBytes.Add(e.PrintLine(g.Value<string>("name")));
                billBytes.Add(e.RightAlign());
                billBytes.Add(e.SetStyles(PrintStyle.None));
                billBytes.Add(e.PrintLine($"{g.Value<string>("quantity")} x {g.Value<string>("taxed_price")}      {g.Value<string>("tax")}     {g.Value<string>("rebate") ?? "0%"}      {g.Value<string>("total")}"));
            });

            billBytes.Add(e.RightAlign());
            billBytes.Add(e.SetStyles(PrintStyle.Bold | PrintStyle.DoubleHeight));
            billBytes.Add(e.PrintLine(crtica));
            billBytes.Add(e.SetStyles(PrintStyle.Bold | PrintStyle.DoubleHeight));

            billBytes.Add(e.PrintLine(string.Format("UKUPNO: {0}", response.totals.total)));

            billBytes.Add(e.LeftAlign());
            billBytes.Add(e.SetStyles(PrintStyle.None));
            billBytes.Add(e.PrintLine(crtica));
            billBytes.Add(e.PrintLine("Stopa             PDV           Promet"));
            billBytes.Add(e.PrintLine(crtica));

            // Taxes is expected to be a JSON object whose properties each hold one rate group. The
            // JProperty cast fails if taxes is an array.
            foreach (JToken result in (JToken)response.taxes)
            {
                JProperty taxes = (JProperty)result;
                billBytes.Add(e.PrintLine(string.Format("{0}             {1}           {2}  ",
                    taxes.Value.Value<string>("tax"),
                    taxes.Value.Value<string>("tax_value"),
                    taxes.Value.Value<string>("subtotal"))));

                billBytes.Add(e.PrintLine(crtica));
            }

            if (response.totals != null)
            {
                billBytes.Add(e.PrintLine(string.Format("{0}            {1}           {2}  ",
                "Ukupno",
                response.totals.tax_value,
                response.totals.subtotal)));

                billBytes.Add(e.PrintLine(crtica));
            }

            //Payment
            billBytes.Add(e.PrintLine(string.Format("Nacin placanja: {0}", response.payment_method.name)));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));

            billBytes.Add(e.PrintLine(string.Format("Konobar: {0}", response.seller.name)));
            billBytes.Add(e.PrintLine(string.Format("Kod operatera: {0}", response.seller.code)));
            billBytes.Add(e.PrintLine(string.Format("Vrijeme izdavanja: {0}", response.submitted_at)));
            billBytes.Add(e.PrintLine(crtica));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.LeftAlign());
            billBytes.Add(e.SetStyles(PrintStyle.None));
            billBytes.Add(e.PrintLine($"Broj racuna:"));
            billBytes.Add(e.PrintLine(response.nice_id.ToString()));
            billBytes.Add(e.PrintLine($"Vrijeme fiskalizacije: {(string)response.issued_at}"));
            billBytes.Add(e.PrintLine(string.Format("IKOF: {0}", response.ikof)));
            billBytes.Add(e.PrintLine(string.Format("JIKR: {0}", response.jikr)));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));

            billBytes.Add(e.CenterAlign());
            // Prints the fiscal QR payload from response.qr as a large Model 2 code with 7% error
            // correction.
            billBytes.Add(e.PrintQRCode((string)(response.qr), TwoDimensionCodeType.QRCODE_MODEL2, Size2DCode.LARGE, CorrectionLevel2DCode.PERCENT_7));

            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine(""));
            billBytes.Add(e.PrintLine("Blagajna - www.blagajna.example"));

            // Feeds four lines so the last text clears the cutter before the full cut.
            billBytes.Add(e.FeedLines(4));
            billBytes.Add(e.FullCut());

            // All collected command arrays are joined and sent in a single write.
            printer.Write(ByteSplicer.Combine(billBytes.ToArray()));
            e.EnableAutomaticStatusBack();
            // Disposing the printer releases its connection once the write has been issued.
            printer.Dispose();
        }
    }
}
