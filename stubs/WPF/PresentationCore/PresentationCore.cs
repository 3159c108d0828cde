// Stand-in for WPF's PresentationCore (Mono has no WPF): the types the GAEB item model
// (GEABreader.BindingModel.GenericGaebItem) holds, so that it loads and runs. Used at run time only.
[assembly: System.Reflection.AssemblyVersion("4.0.0.0")]

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public class SolidColorBrush
    {
        public SolidColorBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}

namespace System.Windows
{
    public class RoutedEventArgs : EventArgs
    {
    }
}
