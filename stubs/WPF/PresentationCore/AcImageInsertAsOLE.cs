// Stand-in for WPF's PresentationCore (Mono has no WPF), part used by AcImageInsertAsOLE (006): the image type its
// methods take and return, so that the plug-in loads. Its clipboard step (WriteableBitmap, Clipboard) stays WPF.
namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource
    {
    }
}
