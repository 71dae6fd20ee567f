// Stand-in for ESCPOS_NET (not served here): the EPSON ESC/POS emitter, the byte splicer and the
// network printer that the receipt code calls, writing real ESC/POS bytes over TCP.
using System.Text;

namespace ESCPOS_NET.Emitters
{
    [Flags]
    public enum PrintStyle
    {
        None = 0,
        FontB = 1,
        Bold = 8,
        DoubleHeight = 16,
        DoubleWidth = 32,
        Underline = 128
    }

    public enum TwoDimensionCodeType
    {
        QRCODE_MODEL1 = 49,
        QRCODE_MODEL2 = 50,
        QRCODE_MICRO = 51
    }

    public enum Size2DCode
    {
        TINY = 2,
        SMALL = 3,
        NORMAL = 4,
        LARGE = 5,
        EXTRA = 6
    }

    public enum CorrectionLevel2DCode
    {
        PERCENT_7 = 48,
        PERCENT_15 = 49,
        PERCENT_25 = 50,
        PERCENT_30 = 51
    }

    /// <summary>Builds EPSON ESC/POS command bytes.</summary>
    public class EPSON
    {
        private const byte Esc = 0x1B;
        private const byte Gs = 0x1D;
        private const byte Lf = 0x0A;

        public byte[] LeftAlign() => new byte[] { Esc, (byte)'a', 0 };

        public byte[] CenterAlign() => new byte[] { Esc, (byte)'a', 1 };

        public byte[] RightAlign() => new byte[] { Esc, (byte)'a', 2 };

        public byte[] PrintLine(string line) => Encoding.UTF8.GetBytes(line ?? "").Append(Lf).ToArray();

        public byte[] FeedLines(int lines) => new byte[] { Esc, (byte)'d', (byte)lines };

        public byte[] FullCut() => new byte[] { Gs, (byte)'V', 0 };

        public byte[] SetStyles(PrintStyle style) => new byte[] { Esc, (byte)'!', (byte)style };

        public byte[] EnableAutomaticStatusBack() => new byte[] { Gs, (byte)'a', 0xFF };

        /// <summary>Model, module size and error level, then the data stored and printed.</summary>
        public byte[] PrintQRCode(string data, TwoDimensionCodeType type = TwoDimensionCodeType.QRCODE_MODEL2,
            Size2DCode size = Size2DCode.NORMAL, CorrectionLevel2DCode correction = CorrectionLevel2DCode.PERCENT_7)
        {
            var payload = Encoding.UTF8.GetBytes(data ?? "");
            var storeLength = payload.Length + 3;
            return new byte[] { Gs, (byte)'(', (byte)'k', 4, 0, 49, 65, (byte)type, 0 }
                .Concat(new byte[] { Gs, (byte)'(', (byte)'k', 3, 0, 49, 67, (byte)size })
                .Concat(new byte[] { Gs, (byte)'(', (byte)'k', 3, 0, 49, 69, (byte)correction })
                .Concat(new byte[] { Gs, (byte)'(', (byte)'k', (byte)(storeLength % 256), (byte)(storeLength / 256), 49, 80, 48 })
                .Concat(payload)
                .Concat(new byte[] { Gs, (byte)'(', (byte)'k', 3, 0, 49, 81, 48 })
                .ToArray();
        }
    }
}

namespace ESCPOS_NET.Utilities
{
    public static class ByteSplicer
    {
        public static byte[] Combine(params byte[][] parts) => parts.SelectMany(p => p ?? Array.Empty<byte>()).ToArray();
    }
}
