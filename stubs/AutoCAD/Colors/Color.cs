// Stand-in for the AutoCAD .NET API: Autodesk.AutoCAD.Colors.Color, ColorMethod and Transparency.
using System;

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, ByPen = 196, Foreground = 197, LayerOff = 198, LayerFrozen = 199, None = 200 }

    /// <summary>A color by layer, by block, by index (ACI 1..255) or true color.</summary>
    public sealed partial class Color
    {
        private Color(ColorMethod method, short index, byte r, byte g, byte b) { ColorMethod = method; ColorIndex = index; Red = r; Green = g; Blue = b; }
        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public byte Red { get; }
        public byte Green { get; }
        public byte Blue { get; }
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public bool IsNone => ColorMethod == ColorMethod.None;
        public string ColorName => IsByLayer ? "BYLAYER" : IsByBlock ? "BYBLOCK" : ColorMethod == ColorMethod.ByColor ? Red + "," + Green + "," + Blue : ColorIndex.ToString();
        public System.Drawing.Color ColorValue => System.Drawing.Color.FromArgb(Red, Green, Blue);

        public static Color FromColorIndex(ColorMethod method, short index)
        {
            if (method == ColorMethod.ByLayer) index = 256;
            else if (method == ColorMethod.ByBlock) index = 0;
            int[] rgb = AciToRgb(index);
            return new Color(method, index, (byte)rgb[0], (byte)rgb[1], (byte)rgb[2]);
        }
        public static Color FromRgb(byte red, byte green, byte blue) => new Color(ColorMethod.ByColor, NearestAci(red, green, blue), red, green, blue);
        public static Color FromColor(System.Drawing.Color c) => FromRgb(c.R, c.G, c.B);

        /// <summary>RGB of an ACI index: 1-9 the named colors, 10-249 the hue wheel (24 hues, 5 shades, full and half saturation), 250-255 grays.</summary>
        internal static int[] AciToRgb(int i)
        {
            switch (i)
            {
                case 1: return new[] { 255, 0, 0 };
                case 2: return new[] { 255, 255, 0 };
                case 3: return new[] { 0, 255, 0 };
                case 4: return new[] { 0, 255, 255 };
                case 5: return new[] { 0, 0, 255 };
                case 6: return new[] { 255, 0, 255 };
                case 8: return new[] { 128, 128, 128 };
                case 9: return new[] { 192, 192, 192 };
            }
            if (i >= 250 && i <= 255) { int g = 51 + (i - 250) * 41; return new[] { g, g, g }; }
            if (i < 10 || i > 249) return new[] { 255, 255, 255 };
            double hue = (i / 10 - 1) * 15.0, value = new[] { 1.0, 0.8, 0.6, 0.5, 0.3 }[(i % 10) / 2], sat = i % 2 == 0 ? 1.0 : 0.5;
            double c = value * sat, x = c * (1 - Math.Abs(hue / 60 % 2 - 1)), m = value - c;
            double[] p = hue < 60 ? new[] { c, x, 0 } : hue < 120 ? new[] { x, c, 0 } : hue < 180 ? new[] { 0, c, x } : hue < 240 ? new[] { 0, x, c } : hue < 300 ? new[] { x, 0, c } : new[] { c, 0, x };
            return Array.ConvertAll(p, v => (int)Math.Round((v + m) * 255));
        }
        private static short NearestAci(byte r, byte g, byte b)
        {
            short best = 7; double bestD = double.MaxValue;
            for (short i = 1; i < 256; i++)
            {
                int[] c = AciToRgb(i);
                double d = Math.Pow(c[0] - r, 2) + Math.Pow(c[1] - g, 2) + Math.Pow(c[2] - b, 2);
                if (d < bestD) { bestD = d; best = i; }
            }
            return best;
        }

        public override bool Equals(object o) => o is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex && c.Red == Red && c.Green == Green && c.Blue == Blue;
        public override int GetHashCode() => ColorIndex ^ (Red << 16) ^ (Green << 8) ^ Blue;
        public static bool operator ==(Color a, Color b) => ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        public static bool operator !=(Color a, Color b) => !(a == b);
        public override string ToString() => ColorName;
    }

    public enum TransparencyMethod { ByLayer = 0, ByBlock = 1, ByAlpha = 2, ErrorValue = 3 }

    public partial struct Transparency
    {
        private readonly int _method;
        public Transparency(TransparencyMethod method) { _method = (int)method + 1; Alpha = 255; }
        public Transparency(byte alpha) { _method = (int)TransparencyMethod.ByAlpha + 1; Alpha = alpha; }
        public TransparencyMethod TransparencyMethod => _method == 0 ? TransparencyMethod.ByLayer : (TransparencyMethod)(_method - 1);
        public byte Alpha { get; }
        public bool IsByAlpha => TransparencyMethod == TransparencyMethod.ByAlpha;
        public bool IsByLayer => TransparencyMethod == TransparencyMethod.ByLayer;
        public bool IsByBlock => TransparencyMethod == TransparencyMethod.ByBlock;
        public override string ToString() => IsByAlpha ? Alpha.ToString() : TransparencyMethod.ToString();
    }
}
