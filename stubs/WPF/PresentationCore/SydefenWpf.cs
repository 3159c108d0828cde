// Stand-in for WPF's PresentationCore (Mono has no WPF), part for SYDEFEN (028): the image a ribbon button
// is given (AcObjectExtensions._Ribbon builds it from the command's icon). Used at run time only.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public class BitmapImage
    {
        public int DecodePixelHeight { get; set; }
        public int DecodePixelWidth { get; set; }
        public Stream StreamSource { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
