// Stand-in for Net.Codecrete.QrCodeGenerator (not served here): QrCode.EncodeText and ToBitmap as
// the receipt code calls them, with the encoding handed on to QRCoder.
using System.Drawing;
using QRCoder;

namespace Net.Codecrete.QrCodeGenerator
{
    public class QrCode
    {
        public enum Ecc { Low, Medium, Quartile, High }

        private const int QuietZone = 4;
        private readonly QRCodeData _data;

        private QrCode(QRCodeData data)
        {
            _data = data;
        }

        /// <summary>Modules per side, without the quiet zone.</summary>
        public int Size => _data.ModuleMatrix.Count - 2 * QuietZone;

        public bool GetModule(int x, int y) => _data.ModuleMatrix[y + QuietZone][x + QuietZone];

        public static QrCode EncodeText(string text, Ecc ecc)
        {
            var level = ecc switch
            {
                Ecc.Low => QRCodeGenerator.ECCLevel.L,
                Ecc.Medium => QRCodeGenerator.ECCLevel.M,
                Ecc.Quartile => QRCodeGenerator.ECCLevel.Q,
                _ => QRCodeGenerator.ECCLevel.H
            };
            using var generator = new QRCodeGenerator();
            return new QrCode(generator.CreateQrCode(text, level));
        }
    }

    public static class QrCodeBitmapExtensions
    {
        /// <summary>A black-on-white bitmap, scale pixels per module, border modules around.</summary>
        public static Bitmap ToBitmap(this QrCode qrCode, int scale, int border)
        {
            var side = (qrCode.Size + 2 * border) * scale;
            var bitmap = new Bitmap(side, side);
            using var graphics = Graphics.FromImage(bitmap);
            graphics.Clear(Color.White);
            for (var y = 0; y < qrCode.Size; y++)
                for (var x = 0; x < qrCode.Size; x++)
                    if (qrCode.GetModule(x, y))
                        graphics.FillRectangle(Brushes.Black, (x + border) * scale, (y + border) * scale, scale, scale);
            return bitmap;
        }
    }
}
