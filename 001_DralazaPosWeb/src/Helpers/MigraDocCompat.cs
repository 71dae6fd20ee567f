using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace Dralaza.Pos.Web.Helpers
{
    /// <summary>
    /// The two MigraDoc calls PDFHelper makes that the MigraDocCore port spells differently:
    /// Color.FromRgb and adding an image to a cell by its file path.
    /// </summary>
    public static class MigraDocCompat
    {
        extension(Color)
        {
            public static Color FromRgb(byte red, byte green, byte blue) => new Color(red, green, blue);
        }

        public static Image AddImage(this Cell cell, string path)
        {
            ImageSource.ImageSourceImpl ??= new ImageSharpImageSource<Rgba32>();
            return cell.AddImage(ImageSource.FromFile(path));
        }
    }
}
