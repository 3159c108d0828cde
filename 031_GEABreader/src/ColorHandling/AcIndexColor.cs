using System;

namespace GEABreader.ColorHandling
{
    /// <summary>
    /// AutoCAD color object
    /// </summary>
    public class AcIndexColor
    {
        /// <summary>
        /// Values are stored unchecked. The colour dialog passes the ARGB components to
        /// Color.FromArgb, which needs each in 0–255.
        /// </summary>
        public int Index;
        public int Alpha;
        public int Red;
        public int Green;
        public int Blue;
        /// <summary>
            /// Accepts the parameters: Color index and ARGB values
            /// </summary>
        public AcIndexColor(int _index, int _a, int _r, int _g, int _b)
        {
            Index = _index;
            Alpha = _a;
            Red = _r;
            Green = _g;
            Blue = _b;
        }
    }
}
