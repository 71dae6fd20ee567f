/*
 * Renders a small label and saves it as a PNG on the current user's desktop. The label holds three
 * semicolon-separated text lines from PrintText, a square bitmap from GenerateQrCode and a fixed
 * footer, all centred horizontally. Each call overwrites the same file name.
 */
using Dralaza.Pos.Entities;
using SkiaSharp;

namespace Dralaza.Pos.Services;

public static class PrinterK
{
    public static void print_OuterServiceData(ServicePrintData item)
    {
        // At 100 dpi the label is 118 by 314 pixels: 3 × 0.3937 × 100 = 118.11 and 8 × 0.3937 ×
        // 100 = 314.96, and the int cast truncates both.
        int dpi = 100;

        // 3cm width × 8cm height
        int labelWidth = (int)(3.0 * 0.3937 * dpi);   // 30mm → inches × dpi
        int labelHeight = (int)(8.0 * 0.3937 * dpi);  // 80mm → inches × dpi

        using SKSurface surface = SKSurface.Create(new SKImageInfo(labelWidth, labelHeight));
        SKCanvas canvas = surface.Canvas;
        canvas.Clear(SKColors.White);


        // Missing segments become empty strings, so "A;B" prints A and B with a blank third line.
        // Any segment after the third is ignored.
        string[] textLines_ = item.PrintText.Split(';');
        string text_1 = textLines_.Length > 0 ? textLines_[0] : "";
        string text_2 = textLines_.Length > 1 ? textLines_[1] : "";
        string text_3 = textLines_.Length > 2 ? textLines_[2] : "";




        // Traced through the code: the header baseline is at 65, the second line at 93 and the
        // third at 115. The 100-pixel bitmap spans 137 to 237, and the footer baseline lands at
        // 245, inside the 314-pixel height.
        float y = 65; // Start drawing below top margin

        SKPaint headerPaint = new()
        {
            Color = SKColors.Black,
            TextSize = 26,
            Typeface = SKTypeface.FromFamilyName("Arial", SKFontStyle.Bold),
            TextAlign = SKTextAlign.Center,
            IsAntialias = true
        };

        canvas.DrawText(text_1, labelWidth / 2, y, headerPaint);
        y += 28;

        SKPaint textPaint = headerPaint.Clone();
        textPaint.TextSize = 16;
        textPaint.Typeface = SKTypeface.FromFamilyName("Arial", SKFontStyle.Normal);

        canvas.DrawText(text_2, labelWidth / 2, y, textPaint);
        y += 22;

        SKPaint smallPaint = textPaint.Clone();
        smallPaint.TextSize = 14;
        smallPaint.Typeface = SKTypeface.FromFamilyName("Arial", SKFontStyle.Bold);

        canvas.DrawText(text_3, labelWidth / 2, y, smallPaint);
        y += 22;



        // Draw QR Code
        SKBitmap qr = GenerateQrCode(item.QRText);
        // With a 100-pixel bitmap on a 118-pixel label, the left edge is at (118 − 100) / 2 = 9.
        canvas.DrawBitmap(qr, new SKRect(
            (labelWidth - qr.Width) / 2, y,
            (labelWidth + qr.Width) / 2, y + qr.Height));

        y += qr.Height + 8;

        // Footer Text
        SKPaint italicPaint = textPaint.Clone();
        // Cloned from textPaint, so it keeps normal-weight Arial and centred alignment; only the
        // size changes.
        italicPaint.TextSize = 10;

        canvas.DrawText("SCAN 2 WIN", labelWidth / 2, y, italicPaint);

        canvas.RotateDegrees(180);



        // Save to file
        using SKImage image = surface.Snapshot();
        using SKData data = image.Encode(SKEncodedImageFormat.Png, 100);
        string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        string filePath = Path.Combine(desktop, "label-output.png");

        File.WriteAllBytes(filePath, data.ToArray());
    }

    // Placeholder QR code: a solid black square
    private static SKBitmap GenerateQrCode(string text)
    {
        int size = 100;
        SKBitmap qrBitmap = new(size, size);
        using SKCanvas c = new(qrBitmap);
        c.Clear(SKColors.Black); // Fake QR
        return qrBitmap;
    }
}
