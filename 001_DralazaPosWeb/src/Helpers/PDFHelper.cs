/*
 * Builds a stock-reset report as an A4 PDF with MigraDocCore and can email it. generatePDF creates
 * the document and registers its named paragraph styles. It then lays out a title table with an
 * image, a table of user, company, date, time and recipients, and a page footer with the page
 * number, and appends the item table from createTable. createTable builds its table apart from any
 * document and only names the styles "Table", "TableBlack" and "TableRed", so those styles must
 * already be in the document when the table is placed in the section. The rendered PDF goes into a
 * MemoryStream, which is passed to the mail helper when requested and returned to the caller.
 */
using System.IO;
using System.Reflection;
using System.Collections.Generic;

using Dralaza.Pos.Web.Models;
using Dralaza.Pos.Entities;

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

using Microsoft.AspNetCore.Http;

using MigraDocCore.Rendering;
using Table = MigraDocCore.DocumentObjectModel.Tables.Table;
using System;
using System.Linq;

namespace Dralaza.Pos.Web.Helpers
{
    /// <summary>
    /// Holds no state; each call works on its own document and tables.
    /// </summary>
    public class PDFHelper
    {
        /// <summary>
        /// Returns a seven-column item table: row number, product name, the two quantities, their
        /// difference, and that difference valued at purchase and at sell price. Items whose
        /// Quantity and LastQuantity differ come first, ordered by Quantity minus LastQuantity, and
        /// unchanged items come last.
        /// </summary>
        public Table createTable(List<StockResetItemModel> items)
        {
            Table table = new Table();
            // "Table" is the grey style added in generatePDF; it only resolves once the table
            // belongs to that document.
            table.Style = "Table";
            table.Borders.Color = MigraDocCore.DocumentObjectModel.Colors.Black;
            // Outer border of 0.5 point in black; the per-edge settings below override it for each
            // row's cells.
            table.Borders.Width = 0.5;
            table.Rows.LeftIndent = 0;
            table.Format.Alignment = ParagraphAlignment.Left;

            Column column = new Column();
            // Widths 0.7 + 6.3 + 2 + 2 + 2 + 2.5 + 2.5 add up to 18 cm.
            column = table.AddColumn("0.7cm");
            column.Format.Alignment = ParagraphAlignment.Left;

            Column column2 = new Column();
            column2 = table.AddColumn("6.3cm");
            column2.Format.Alignment = ParagraphAlignment.Left;

            Column column3 = new Column();
            column3 = table.AddColumn("2cm");
            column3.Format.Alignment = ParagraphAlignment.Center;

            Column column4 = new Column();
            column4 = table.AddColumn("2cm");
            column4.Format.Alignment = ParagraphAlignment.Center;

            Column column5 = new Column();
            column5 = table.AddColumn("2cm");
            column5.Format.Alignment = ParagraphAlignment.Center;

            Column column6 = new Column();
            column6 = table.AddColumn("2.5cm");
            column6.Format.Alignment = ParagraphAlignment.Center;

            Column column7 = new Column();
            column7 = table.AddColumn("2.5cm");
            column7.Format.Alignment = ParagraphAlignment.Center;

            // Header row with fixed labels; the line breaks in two of them stack the words inside
            // the 2 cm columns.
            Row row = table.AddRow();
            row.VerticalAlignment = VerticalAlignment.Center;
            row.Borders.Color =  MigraDocCore.DocumentObjectModel.Color.FromRgb(112,112,112);
            row.Cells[0].AddParagraph("#");

            row.Cells[1].AddParagraph("Artikulli");
            row.Cells[2].AddParagraph("Sasia-" + Environment.NewLine + "Program");
            row.Cells[3].AddParagraph("Sasia-" + Environment.NewLine + "Fizike");
            row.Cells[4].AddParagraph("Diferenca");
            row.Cells[5].AddParagraph("Diferenca- Cmim bleres");
            row.Cells[6].AddParagraph("Diferenca- Cmim shites");

            
            // The right, top and left edges of all seven header cells are hidden below, with cells
            // 5 and 6 hidden on their left edge directly. Only the bottom edge in the grey row
            // colour is drawn, which gives a horizontal rule under the row.
            Border padrao = row.Cells[0].Borders.Right;
            Border row1Coluna2 = row.Cells[1].Borders.Right;
            Border row1Coluna3 = row.Cells[2].Borders.Right;
            Border row1Coluna4 = row.Cells[3].Borders.Right;
            Border row1Coluna5 = row.Cells[4].Borders.Right;
            Border row1Coluna6 = row.Cells[5].Borders.Right;
            Border row1Coluna7 = row.Cells[6].Borders.Right;

            Border row1Coluna1Footer = row.Cells[0].Borders.Top;
            Border row1Coluna2Footer = row.Cells[1].Borders.Top;
            Border row1Coluna3Footer = row.Cells[2].Borders.Top;
            Border row1Coluna4Footer = row.Cells[3].Borders.Top;
            Border row1Coluna5Footer = row.Cells[4].Borders.Top;
            Border row1Coluna6Footer = row.Cells[5].Borders.Top;
            Border row1Coluna7Footer = row.Cells[6].Borders.Top;

            Border row1Coluna2Border = row.Cells[0].Borders.Left;
            Border row1Coluna3Border = row.Cells[1].Borders.Left;
            Border row1Coluna4Border = row.Cells[2].Borders.Left;
            Border row1Coluna5Border = row.Cells[3].Borders.Left;
            Border row1Coluna6Border = row.Cells[4].Borders.Left;
            row.Cells[5].Borders.Left.Visible = row.Cells[6].Borders.Left.Visible = false;

            row1Coluna6Border.Visible = false;
            row1Coluna5Border.Visible = false;
            row1Coluna4Border.Visible = false;
            row1Coluna3Border.Visible = false;
            row1Coluna2Border.Visible = false;

            row1Coluna7Footer.Visible = false;
            row1Coluna6Footer.Visible = false;
            row1Coluna5Footer.Visible = false;
            row1Coluna4Footer.Visible = false;
            row1Coluna3Footer.Visible = false;
            row1Coluna2Footer.Visible = false;
            row1Coluna1Footer.Visible = false;

            row1Coluna7.Visible = false;
            row1Coluna6.Visible = false;
            row1Coluna5.Visible = false;
            row1Coluna4.Visible = false;
            row1Coluna3.Visible = false;
            row1Coluna2.Visible = false;
            padrao.Visible = false;

            // Row numbers start at 1 and follow the sorted order, not the input order.
            int index = 1;
            // A difference of zero maps to int.MaxValue, so unchanged items sink to the end, and
            // the rest sort ascending by Quantity minus LastQuantity. Example: differences -3, 0
            // and 2 give the order -3, 2, 0. ToList makes a sorted copy for ForEach, and items
            // itself is not reordered.
            items.OrderBy(x => x.Quantity - x.LastQuantity == 0 ? int.MaxValue : (x.Quantity - x.LastQuantity)).ToList().ForEach(item => {
                Row footerRow = table.AddRow();

                footerRow.Borders.Color = MigraDocCore.DocumentObjectModel.Color.FromRgb(112,112,112);
                // Fixed 0.7 cm row height with vertically centred text.
                footerRow.Height = "0.7cm";
                footerRow.VerticalAlignment = VerticalAlignment.Center;
                footerRow.Cells[0].AddParagraph(index.ToString());
                footerRow.Cells[1].AddParagraph(item.ProductName);

                // The displayed difference compares magnitudes as LastQuantity minus Quantity.
                // Example: LastQuantity 10 and Quantity 7 give 3, and LastQuantity -4 and Quantity
                // 2 give 2.
                double diff = Math.Abs(item.LastQuantity) - Math.Abs(item.Quantity);
                // "#,0.##" adds group separators and at most two decimals per the current culture.
                // Under an English culture 1234.567 becomes "1,234.57" and 3 becomes "3".
                string diffText = string.Format("{0:#,0.##}",diff);

                // A difference that formats as the single character "0" is shown as "-". This
                // includes tiny values such as 0.001 that round away, and the two price columns
                // then show "-" as well.
                if(diffText.Length == 1 && diffText.Contains("0")) {
                    diffText = "-";
                }

                // The paragraph is kept so its style can be set further down from the sign of the
                // difference.
                Paragraph parag = footerRow.Cells[4].AddParagraph(diffText.Trim());

                // Cell 2 holds LastQuantity and cell 3 holds Quantity.
                footerRow.Cells[2].AddParagraph(string.Format("{0:#,0.##}",item.LastQuantity));
                footerRow.Cells[3].AddParagraph(string.Format("{0:#,0.##}",item.Quantity));
                // Purchase value is the unsigned difference times PurchasePrice, with 0 used when
                // the price is null. Example: a difference of 3 at price 2.5 gives 7.5.
                footerRow.Cells[5].AddParagraph(diffText == "-" ? diffText : string.Format("{0:#,0.##}",(item.PurchasePrice ?? 0) * Math.Abs(diff)));
                // Sell value is SellPrice times the unsigned difference, divided by Doser, with 1
                // used when Doser is null. Example: difference 3, SellPrice 10 and Doser 4 give 30
                // / 4 = 7.5.
                footerRow.Cells[6].AddParagraph(diffText == "-" ? diffText : string.Format("{0:#,0.##}",(item.SellPrice * Math.Abs(diff)) / (item.Doser ?? 1)));
                
                // Same edge hiding as the header row: only the bottom edge of each item cell stays
                // visible.
                Border padrao2 = footerRow.Cells[0].Borders.Right;
                Border row1Coluna2Footer2 = footerRow.Cells[1].Borders.Right;
                Border row1Coluna3Footer2 = footerRow.Cells[2].Borders.Right;
                Border row1Coluna4Footer2 = footerRow.Cells[3].Borders.Right;
                Border row1Coluna5Footer2 = footerRow.Cells[4].Borders.Right;
                Border row1Coluna6Footer2 = footerRow.Cells[5].Borders.Right;
                Border row1Coluna7Footer2 = footerRow.Cells[6].Borders.Right;

                Border row1Coluna1Footer4 = footerRow.Cells[0].Borders.Top;
                Border row1Coluna2Footer4 = footerRow.Cells[1].Borders.Top;
                Border row1Coluna3Footer4 = footerRow.Cells[2].Borders.Top;
                Border row1Coluna4Footer4 = footerRow.Cells[3].Borders.Top;
                Border row1Coluna5Footer4 = footerRow.Cells[4].Borders.Top;
                Border row1Coluna6Footer4 = footerRow.Cells[5].Borders.Top;
                Border row1Coluna7Footer4 = footerRow.Cells[6].Borders.Top;

                Border row1Coluna2Border2 = footerRow.Cells[0].Borders.Left;
                Border row1Coluna3Border2 = footerRow.Cells[1].Borders.Left;
                Border row1Coluna4Border2 = footerRow.Cells[2].Borders.Left;
                Border row1Coluna5Border2 = footerRow.Cells[3].Borders.Left;
                Border row1Coluna6Border2 = footerRow.Cells[4].Borders.Left;

                footerRow.Cells[5].Borders.Left.Visible = footerRow.Cells[6].Borders.Left.Visible = false;

                row1Coluna6Border2.Visible = false;
                row1Coluna5Border2.Visible = false;
                row1Coluna4Border2.Visible = false;
                row1Coluna3Border2.Visible = false;
                row1Coluna2Border2.Visible = false;
                padrao2.Visible = false;

                row1Coluna7Footer4.Visible = false;
                row1Coluna6Footer4.Visible = false;
                row1Coluna5Footer4.Visible = false;
                row1Coluna4Footer4.Visible = false;
                row1Coluna3Footer4.Visible = false;
                row1Coluna2Footer4.Visible = false;
                row1Coluna1Footer4.Visible = false;

                row1Coluna7Footer2.Visible = false;
                row1Coluna6Footer2.Visible = false;
                row1Coluna5Footer2.Visible = false;
                row1Coluna4Footer2.Visible = false;
                row1Coluna3Footer2.Visible = false;
                row1Coluna2Footer2.Visible = false;

                // The colour follows the sign of Quantity minus LastQuantity, not the displayed
                // value. Zero or positive gets a light grey cell with the bold black style, and
                // negative gets the bold red style. Example: LastQuantity 10 and Quantity 7 give
                // -3, so "3" is shown in red.
                if(item.Quantity - item.LastQuantity >= 0) {
                    footerRow.Cells[4].Shading.Color = MigraDocCore.DocumentObjectModel.Colors.LightGray;
                    parag.Style = "TableBlack";
                } else {
                    parag.Style = "TableRed";
                }

                // index is captured by the lambda, so the increment carries over to the next row.
                index++;
            });

            return table;
        }
        /// <summary>
        /// Builds and renders the report for model and returns the stream holding it. When sendMail
        /// is true, the same stream is also sent to model.Emails with a subject and body localised
        /// through _posConfig.
        /// </summary>
        public MemoryStream generatePDF(StockResetEmailModel model, bool sendMail, PosConfig _posConfig) 
        {
            // ToUpper on a null EmployeeName throws NullReferenceException before any document
            // work starts.
            string enterName = model.EmployeeName.ToUpper();
            // One local-time reading supplies both the printed date and the printed time, so the
            // two always agree.
            var now = DateTime.Now;

            var document = new MigraDocCore.DocumentObjectModel.Document();

            string title = "RAPORT MBI" + Environment.NewLine + "PRERJEN E STOKUT";
            // Labels and values sit in adjacent cells one per line, so line N of left pairs with
            // line N of right. A null or empty Company leaves its value line blank.
            string left = "Perdoruesi:" + Environment.NewLine + 
                          "Kompania:" + Environment.NewLine + 
                          "Data:" + Environment.NewLine + 
                          "Koha:";
            string right = string.Format("{0}" + Environment.NewLine + 
                        "{1}" + Environment.NewLine + 
                        "{2}" + Environment.NewLine + 
                        "{3}", enterName, string.IsNullOrEmpty(model.Company) ? "" : model.Company,
                        now.ToString("dd/MM/yyyy"), now.ToString("HH:mm"));

            // Each block sets the font on "Normal" and then adds a style based on "Normal", so
            // every derived style inherits that font. All of these styles must exist before the
            // item table, whose paragraphs reference them, is rendered.
            var styleEnquadrado = document.Styles["Normal"];
            
            styleEnquadrado.Font.Name = "Rubik";
            styleEnquadrado = document.Styles.AddStyle("Table","Normal");
            styleEnquadrado.Font.Name = "Rubik";
            styleEnquadrado.Font.Size = 10;
            styleEnquadrado.Font.Color = MigraDocCore.DocumentObjectModel.Color.FromRgb(112,112,112);

            // "TableBlack" and "TableRed" are the bold, centred styles that createTable applies to
            // the difference cell.
            var styleEnquadrado1 = document.Styles["Normal"];
            styleEnquadrado1.Font.Name = "Rubik";
            styleEnquadrado1 = document.Styles.AddStyle("TableBlack","Normal");
            styleEnquadrado1.Font.Name = "Rubik";
            styleEnquadrado1.Font.Size = 10;
            styleEnquadrado1.Font.Color = MigraDocCore.DocumentObjectModel.Colors.Black;
            styleEnquadrado1.Font.Bold = true;
            styleEnquadrado1.ParagraphFormat.Alignment = ParagraphAlignment.Center;

            // "TableGrey" is the bold grey label style for the first and third columns of the info
            // table.
            var styleEnquadradoGrey = document.Styles["Normal"];
            styleEnquadradoGrey.Font.Name = "Rubik";
            styleEnquadradoGrey = document.Styles.AddStyle("TableGrey","Normal");
            styleEnquadradoGrey.Font.Name = "Rubik";
            styleEnquadradoGrey.Font.Size = 10;
            styleEnquadradoGrey.Font.Color = MigraDocCore.DocumentObjectModel.Color.FromRgb(112,112,112);
            styleEnquadradoGrey.Font.Bold = true;
            styleEnquadradoGrey.ParagraphFormat.Alignment = ParagraphAlignment.Center;

            var styleEnquadrado2 = document.Styles["Normal"];
            styleEnquadrado2.Font.Name = "Rubik";
            styleEnquadrado2 = document.Styles.AddStyle("TableRed","Normal");
            styleEnquadrado2.Font.Name = "Rubik";
            styleEnquadrado2.Font.Size = 10;
            styleEnquadrado2.Font.Color = MigraDocCore.DocumentObjectModel.Colors.Red;
            styleEnquadrado2.ParagraphFormat.Alignment = ParagraphAlignment.Center;
            styleEnquadrado2.Font.Bold = true;

            // "StyleHeader" gives the title its 13 pt bold grey text.
            var styleEnquadradoHeader = document.Styles["Normal"];
            styleEnquadradoHeader.Font.Name = "Rubik";
            styleEnquadradoHeader = document.Styles.AddStyle("StyleHeader","Normal");
            styleEnquadradoHeader.Font.Name = "Rubik";
            styleEnquadradoHeader.Font.Size = 13;
            styleEnquadradoHeader.Font.Bold = true;
            styleEnquadradoHeader.Font.Color = MigraDocCore.DocumentObjectModel.Color.FromRgb(112,112,112);

            Section section = document.AddSection();
            // A4 with a 1.5 cm left margin; the 18 cm wide tables are laid out against this.
            section.PageSetup.PageFormat = PageFormat.A4;
            section.PageSetup.LeftMargin = "1.5cm";

            Table table = section.AddTable();
            table.Style = "StyleHeader";

            // Title table: 14 cm for the title text and 4 cm, right-aligned, for the image.
            Column column = table.AddColumn("14cm");
            column.Format.Alignment = ParagraphAlignment.Left;

            Column column2 = table.AddColumn("4cm");
            column2.Format.Alignment = ParagraphAlignment.Right;

            Row row = table.AddRow();
            row.Borders.Color = MigraDocCore.DocumentObjectModel.Color.FromRgb(112,112,112);
            row.Cells[0].AddParagraph(title);
            row.Cells[0].VerticalAlignment = VerticalAlignment.Top;
            
            // The image path is the entry assembly's file path with the text "Web.dll" or
            // "Web.exe" removed and the build folder path appended. Renaming or moving the
            // assembly changes where the image is looked for.
            string logopathp = Assembly.GetEntryAssembly().Location.Replace("Web.dll","").Replace("Web.exe","") + Path.Combine("build", "logopostom.jpg");

            row.Cells[1].AddImage(logopathp);

            // An empty second row whose only job is to carry the line under the title.
            Row footerRow = table.AddRow();
            footerRow.Borders.Color = MigraDocCore.DocumentObjectModel.Color.FromRgb(112,112,112);

            Borders row1Coluna1 = row.Cells[0].Borders;
            Borders row1Coluna2 = row.Cells[1].Borders;
            
            // All borders of both rows are hidden first, then the bottom edges of the empty row
            // are turned back on, leaving one rule beneath the title and image.
            footerRow.Cells[0].Borders.Visible = footerRow.Cells[1].Borders.Visible = false;
            row1Coluna2.Visible = row1Coluna1.Visible = false;

            Border footerRow1Coluna1 = footerRow.Cells[0].Borders.Bottom;
            footerRow.Cells[1].Borders.Bottom.Visible = footerRow1Coluna1.Visible = true;
            

            // Blank lines set the info table apart from the title.
            section.AddParagraph("" + Environment.NewLine + Environment.NewLine);
            Table otherTable = section.AddTable();
            otherTable.Style = "Table";

            // Info table columns are a grey label, the values, a grey label, and then two
            // recipient columns.
            Column otherColumn = otherTable.AddColumn("2.4cm");
            otherColumn.Format.Alignment = ParagraphAlignment.Left;
            otherColumn.Style = "TableGrey";

            Column otherColumn2 = otherTable.AddColumn("4cm");
            otherColumn2.Format.Alignment = ParagraphAlignment.Left;

            Column otherColumn3 = otherTable.AddColumn("2.2cm");
            otherColumn3.Format.Alignment = ParagraphAlignment.Left;
            otherColumn3.Style = "TableGrey";

            Column otherColumn4 = otherTable.AddColumn("5cm");
            otherColumn4.Format.Alignment = ParagraphAlignment.Left;

            Column otherColumn5 = otherTable.AddColumn("5cm");
            otherColumn5.Format.Alignment = ParagraphAlignment.Left;

            Row tableRowEmails = otherTable.AddRow();
            tableRowEmails.Cells[0].AddParagraph(left);
            // The values get their own paragraph in the "Table" style, so they stay grey and
            // non-bold next to the bold labels.
            var paragr = tableRowEmails.Cells[1].AddParagraph();
            paragr.Style = "Table";
            paragr.AddText(right);
            tableRowEmails.Cells[0].VerticalAlignment = VerticalAlignment.Top;
            tableRowEmails.Cells[2].AddParagraph("Pranuesi(t): ");

            // A null or blank Emails gives two "-" placeholders. Otherwise ';' is treated as ','
            // and the text is split, keeping spaces and empty entries as they are.
            List<string> emails = string.IsNullOrWhiteSpace(model.Emails) ? new List<string>() { "-", "-" } : 
                                                model.Emails.Replace(";",",").Split(',').ToList();

            int index = 0;
            emails.ForEach(item => {
                // index % 2 + 3 alternates entries between cells 3 and 4. Example: "a;b,c" puts a
                // and c in cell 3 and b in cell 4.
                Paragraph par = tableRowEmails.Cells[index % 2 + 3].AddParagraph();
                par.Style = "Table";
                par.AddText(item + Environment.NewLine);
                index++;
            });

            tableRowEmails.Cells[3].VerticalAlignment = VerticalAlignment.Top;

            //FINAL PAGINA
            Table tableFinal = section.Footers.Primary.AddTable();
            // The primary footer repeats on every page of the section, with fixed site text on the
            // left and the current page number on the right.
            tableFinal.Style = "Table";

            Column columnTableFinal = tableFinal.AddColumn("8.8cm");
            columnTableFinal.Format.Alignment = ParagraphAlignment.Left;

            Column columnTableFinal2 = tableFinal.AddColumn("9cm");
            columnTableFinal2.Format.Alignment = ParagraphAlignment.Right;

            Row tableRowFinal = tableFinal.AddRow();
            tableRowFinal.Borders.Color = MigraDocCore.DocumentObjectModel.Colors.White;

            
            tableRowFinal.Cells[0].AddParagraph("www.retailsuite.example");
            // AddPageField inserts a field that the renderer fills with each page's number.
            tableRowFinal.Cells[1].AddParagraph().AddPageField();

            //FINAL PAGINA

            Table logTable = new Table();
            // The item table is built here, after the styles it names have been added above.
            logTable = createTable(model.items);

            // Blank lines come before the item table, and then the table built apart from the
            // document is added to the section.
            section.AddParagraph("" + Environment.NewLine + Environment.NewLine + Environment.NewLine);
            section.Add(logTable);

            // The true argument asks for Unicode text, so characters outside ASCII in names are
            // kept.
            var pdfRenderer = new PdfDocumentRenderer(true);
            pdfRenderer.Document = document;
            // Rendering lays out the pages and must run before PdfDocument is read.
            pdfRenderer.RenderDocument();

            var ms = new MemoryStream();
            // false leaves the stream open, so it can still be handed to the mail helper and
            // returned.
            pdfRenderer.PdfDocument.Save(ms, false);

            if (sendMail)
            {
                // The raw Emails text is passed on, not the split list. The localised body is used
                // as a format string with Environment.NewLine as its {0}.
                EmailHelper.SendStockReport(model.Emails,string.Format(_posConfig.Localizator.Get("Te bashkangjitur gjeni raportin mbi prerjen e stokut.",_posConfig.LanguageCode),Environment.NewLine),
                                        _posConfig.Localizator.Get("Raporti i stokut",_posConfig.LanguageCode) + " " + (string.IsNullOrEmpty(model.Company) ? "" : model.Company),
                                            ms);
            }
            return ms;
        }    
    }
}
