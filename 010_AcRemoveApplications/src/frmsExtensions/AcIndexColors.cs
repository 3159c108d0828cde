/*
 * Holds a fixed palette of 255 numbered colors and looks colors up in it by number or by ARGB
 * value. AcIndexColor is a mutable record of one index and four channel ints. AcIndexColors is a
 * List that fills itself with indexes 1 to 255 in its constructor, each with alpha 255. Its
 * lookups then scan every entry with LINQ. Each of the three lookups accepts only an exactly
 * single match and otherwise returns a marker value: -1, Color.Transparent or null.
 * AcColorSelectDialog treats indexes 1 to 255 as valid, the same range this table covers.
 */
namespace frmsExtensions {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Frms = System.Drawing;
  using Wfs = System.Windows;
  using Wpfs = System.Windows.Media;

  /// <summary>
  /// Channels are held as int rather than byte, and the constructor stores them as given. Keeping
  /// them within 0..255 is therefore up to the caller. This matters because GetColorBy hands them
  /// to Color.FromArgb, which throws outside that range.
  /// </summary>
  public class AcIndexColor {
    /// <summary>
    /// Palette number matched by Get and GetColorBy; the built-in table uses 1 to 255 and has no
    /// entry 0.
    /// </summary>
    public int Index;
    /// <summary>
    /// Every built-in entry uses alpha 255, so a color with any other alpha, such as
    /// Color.Transparent, never matches in GetIndexBy.
    /// </summary>
    public int A;
    public int R;
    public int G;
    public int B;
    /// <summary>
    /// Arguments are in the order index, alpha, red, green, blue, the same order the table rows
    /// below use.
    /// </summary>
    public AcIndexColor( int _index, int _a, int _r, int _g, int _b ) {
      Index = _index;
      A = _a;
      R = _r;
      G = _g;
      B = _b;
    }
  }

  /// <summary>
  /// Inherits List, so callers can add, remove or reorder entries after construction. The lookups
  /// filter by value and never by position, so reordering does not change their results, but adding
  /// or removing entries does.
  /// </summary>
  public class AcIndexColors : List<AcIndexColor> {
    /// <summary>
    /// Fills the list in ascending order with one entry per index from 1 to 255. Every instance
    /// builds its own copy, so changing one instance leaves the others untouched.
    /// </summary>
    public AcIndexColors() {
      // Worked example: GetColorBy(1) finds this row and returns ARGB (255,255,0,0).
      Add( new AcIndexColor( 1, 255, 255, 0, 0 ) );
      Add( new AcIndexColor( 2, 255, 255, 255, 0 ) );
      Add( new AcIndexColor( 3, 255, 0, 255, 0 ) );
      Add( new AcIndexColor( 4, 255, 0, 255, 255 ) );
      Add( new AcIndexColor( 5, 255, 0, 0, 255 ) );
      Add( new AcIndexColor( 6, 255, 255, 0, 255 ) );
      // Index 7 holds the same opaque white as index 255, so GetIndexBy of white finds two entries
      // and returns -1 rather than either index.
      Add( new AcIndexColor( 7, 255, 255, 255, 255 ) );
      Add( new AcIndexColor( 8, 255, 128, 128, 128 ) );
      Add( new AcIndexColor( 9, 255, 192, 192, 192 ) );
      // Index 10 repeats the ARGB value of index 1, and the same holds for the pairs 2 and 50, 3
      // and 90, 4 and 130, 5 and 170, and 6 and 210. GetIndexBy therefore returns -1 for each of
      // those colors.
      Add( new AcIndexColor( 10, 255, 255, 0, 0 ) );
      Add( new AcIndexColor( 11, 255, 255, 127, 127 ) );
      Add( new AcIndexColor( 12, 255, 165, 0, 0 ) );
      Add( new AcIndexColor( 13, 255, 165, 82, 82 ) );
      Add( new AcIndexColor( 14, 255, 127, 0, 0 ) );
      Add( new AcIndexColor( 15, 255, 127, 63, 63 ) );
      Add( new AcIndexColor( 16, 255, 76, 0, 0 ) );
      Add( new AcIndexColor( 17, 255, 76, 38, 38 ) );
      Add( new AcIndexColor( 18, 255, 38, 0, 0 ) );
      Add( new AcIndexColor( 19, 255, 38, 19, 19 ) );
      Add( new AcIndexColor( 20, 255, 255, 63, 0 ) );
      Add( new AcIndexColor( 21, 255, 255, 159, 127 ) );
      Add( new AcIndexColor( 22, 255, 165, 41, 0 ) );
      Add( new AcIndexColor( 23, 255, 165, 103, 82 ) );
      Add( new AcIndexColor( 24, 255, 127, 31, 0 ) );
      Add( new AcIndexColor( 25, 255, 127, 79, 63 ) );
      Add( new AcIndexColor( 26, 255, 76, 19, 0 ) );
      Add( new AcIndexColor( 27, 255, 76, 47, 38 ) );
      Add( new AcIndexColor( 28, 255, 38, 9, 0 ) );
      Add( new AcIndexColor( 29, 255, 38, 23, 19 ) );
      Add( new AcIndexColor( 30, 255, 255, 127, 0 ) );
      Add( new AcIndexColor( 31, 255, 255, 191, 127 ) );
      Add( new AcIndexColor( 32, 255, 165, 82, 0 ) );
      Add( new AcIndexColor( 33, 255, 165, 124, 82 ) );
      Add( new AcIndexColor( 34, 255, 127, 63, 0 ) );
      Add( new AcIndexColor( 35, 255, 127, 95, 63 ) );
      Add( new AcIndexColor( 36, 255, 76, 38, 0 ) );
      Add( new AcIndexColor( 37, 255, 76, 57, 38 ) );
      Add( new AcIndexColor( 38, 255, 38, 19, 0 ) );
      Add( new AcIndexColor( 39, 255, 38, 28, 19 ) );
      Add( new AcIndexColor( 40, 255, 255, 191, 0 ) );
      Add( new AcIndexColor( 41, 255, 255, 223, 127 ) );
      Add( new AcIndexColor( 42, 255, 165, 124, 0 ) );
      Add( new AcIndexColor( 43, 255, 165, 145, 82 ) );
      Add( new AcIndexColor( 44, 255, 127, 95, 0 ) );
      Add( new AcIndexColor( 45, 255, 127, 111, 63 ) );
      Add( new AcIndexColor( 46, 255, 76, 57, 0 ) );
      Add( new AcIndexColor( 47, 255, 76, 66, 38 ) );
      Add( new AcIndexColor( 48, 255, 38, 28, 0 ) );
      Add( new AcIndexColor( 49, 255, 38, 33, 19 ) );
      Add( new AcIndexColor( 50, 255, 255, 255, 0 ) );
      Add( new AcIndexColor( 51, 255, 255, 255, 127 ) );
      Add( new AcIndexColor( 52, 255, 165, 165, 0 ) );
      Add( new AcIndexColor( 53, 255, 165, 165, 82 ) );
      Add( new AcIndexColor( 54, 255, 127, 127, 0 ) );
      Add( new AcIndexColor( 55, 255, 127, 127, 63 ) );
      Add( new AcIndexColor( 56, 255, 76, 76, 0 ) );
      Add( new AcIndexColor( 57, 255, 76, 76, 38 ) );
      Add( new AcIndexColor( 58, 255, 38, 38, 0 ) );
      Add( new AcIndexColor( 59, 255, 38, 38, 19 ) );
      Add( new AcIndexColor( 60, 255, 191, 255, 0 ) );
      Add( new AcIndexColor( 61, 255, 223, 255, 127 ) );
      Add( new AcIndexColor( 62, 255, 124, 165, 0 ) );
      Add( new AcIndexColor( 63, 255, 145, 165, 82 ) );
      Add( new AcIndexColor( 64, 255, 95, 127, 0 ) );
      Add( new AcIndexColor( 65, 255, 111, 127, 63 ) );
      Add( new AcIndexColor( 66, 255, 57, 76, 0 ) );
      Add( new AcIndexColor( 67, 255, 66, 76, 38 ) );
      Add( new AcIndexColor( 68, 255, 28, 38, 0 ) );
      Add( new AcIndexColor( 69, 255, 33, 38, 19 ) );
      Add( new AcIndexColor( 70, 255, 127, 255, 0 ) );
      Add( new AcIndexColor( 71, 255, 191, 255, 127 ) );
      Add( new AcIndexColor( 72, 255, 82, 165, 0 ) );
      Add( new AcIndexColor( 73, 255, 124, 165, 82 ) );
      Add( new AcIndexColor( 74, 255, 63, 127, 0 ) );
      Add( new AcIndexColor( 75, 255, 95, 127, 63 ) );
      Add( new AcIndexColor( 76, 255, 38, 76, 0 ) );
      Add( new AcIndexColor( 77, 255, 57, 76, 38 ) );
      Add( new AcIndexColor( 78, 255, 19, 38, 0 ) );
      Add( new AcIndexColor( 79, 255, 28, 38, 19 ) );
      Add( new AcIndexColor( 80, 255, 63, 255, 0 ) );
      Add( new AcIndexColor( 81, 255, 159, 255, 127 ) );
      Add( new AcIndexColor( 82, 255, 41, 165, 0 ) );
      Add( new AcIndexColor( 83, 255, 103, 165, 82 ) );
      Add( new AcIndexColor( 84, 255, 31, 127, 0 ) );
      Add( new AcIndexColor( 85, 255, 79, 127, 63 ) );
      Add( new AcIndexColor( 86, 255, 19, 76, 0 ) );
      Add( new AcIndexColor( 87, 255, 47, 76, 38 ) );
      Add( new AcIndexColor( 88, 255, 9, 38, 0 ) );
      Add( new AcIndexColor( 89, 255, 23, 38, 19 ) );
      Add( new AcIndexColor( 90, 255, 0, 255, 0 ) );
      Add( new AcIndexColor( 91, 255, 127, 255, 127 ) );
      Add( new AcIndexColor( 92, 255, 0, 165, 0 ) );
      Add( new AcIndexColor( 93, 255, 82, 165, 82 ) );
      Add( new AcIndexColor( 94, 255, 0, 127, 0 ) );
      Add( new AcIndexColor( 95, 255, 63, 127, 63 ) );
      Add( new AcIndexColor( 96, 255, 0, 76, 0 ) );
      Add( new AcIndexColor( 97, 255, 38, 76, 38 ) );
      Add( new AcIndexColor( 98, 255, 0, 38, 0 ) );
      Add( new AcIndexColor( 99, 255, 19, 38, 19 ) );
      Add( new AcIndexColor( 100, 255, 0, 255, 63 ) );
      Add( new AcIndexColor( 101, 255, 127, 255, 159 ) );
      Add( new AcIndexColor( 102, 255, 0, 165, 41 ) );
      Add( new AcIndexColor( 103, 255, 82, 165, 103 ) );
      Add( new AcIndexColor( 104, 255, 0, 127, 31 ) );
      Add( new AcIndexColor( 105, 255, 63, 127, 79 ) );
      Add( new AcIndexColor( 106, 255, 0, 76, 19 ) );
      Add( new AcIndexColor( 107, 255, 38, 76, 47 ) );
      Add( new AcIndexColor( 108, 255, 0, 38, 9 ) );
      Add( new AcIndexColor( 109, 255, 19, 38, 23 ) );
      Add( new AcIndexColor( 110, 255, 0, 255, 127 ) );
      Add( new AcIndexColor( 111, 255, 127, 255, 191 ) );
      Add( new AcIndexColor( 112, 255, 0, 165, 82 ) );
      Add( new AcIndexColor( 113, 255, 82, 165, 124 ) );
      Add( new AcIndexColor( 114, 255, 0, 127, 63 ) );
      Add( new AcIndexColor( 115, 255, 63, 127, 95 ) );
      Add( new AcIndexColor( 116, 255, 0, 76, 38 ) );
      Add( new AcIndexColor( 117, 255, 38, 76, 57 ) );
      Add( new AcIndexColor( 118, 255, 0, 38, 19 ) );
      Add( new AcIndexColor( 119, 255, 19, 38, 28 ) );
      Add( new AcIndexColor( 120, 255, 0, 255, 191 ) );
      Add( new AcIndexColor( 121, 255, 127, 255, 223 ) );
      Add( new AcIndexColor( 122, 255, 0, 165, 124 ) );
      Add( new AcIndexColor( 123, 255, 82, 165, 145 ) );
      Add( new AcIndexColor( 124, 255, 0, 127, 95 ) );
      Add( new AcIndexColor( 125, 255, 63, 127, 111 ) );
      Add( new AcIndexColor( 126, 255, 0, 76, 57 ) );
      Add( new AcIndexColor( 127, 255, 38, 76, 66 ) );
      Add( new AcIndexColor( 128, 255, 0, 38, 28 ) );
      Add( new AcIndexColor( 129, 255, 19, 38, 33 ) );
      Add( new AcIndexColor( 130, 255, 0, 255, 255 ) );
      Add( new AcIndexColor( 131, 255, 127, 255, 255 ) );
      Add( new AcIndexColor( 132, 255, 0, 165, 165 ) );
      Add( new AcIndexColor( 133, 255, 82, 165, 165 ) );
      Add( new AcIndexColor( 134, 255, 0, 127, 127 ) );
      Add( new AcIndexColor( 135, 255, 63, 127, 127 ) );
      Add( new AcIndexColor( 136, 255, 0, 76, 76 ) );
      Add( new AcIndexColor( 137, 255, 38, 76, 76 ) );
      Add( new AcIndexColor( 138, 255, 0, 38, 38 ) );
      Add( new AcIndexColor( 139, 255, 19, 38, 38 ) );
      Add( new AcIndexColor( 140, 255, 0, 191, 255 ) );
      Add( new AcIndexColor( 141, 255, 127, 223, 255 ) );
      Add( new AcIndexColor( 142, 255, 0, 124, 165 ) );
      Add( new AcIndexColor( 143, 255, 82, 145, 165 ) );
      Add( new AcIndexColor( 144, 255, 0, 95, 127 ) );
      Add( new AcIndexColor( 145, 255, 63, 111, 127 ) );
      Add( new AcIndexColor( 146, 255, 0, 57, 76 ) );
      Add( new AcIndexColor( 147, 255, 38, 66, 76 ) );
      Add( new AcIndexColor( 148, 255, 0, 28, 38 ) );
      Add( new AcIndexColor( 149, 255, 19, 33, 38 ) );
      Add( new AcIndexColor( 150, 255, 0, 127, 255 ) );
      Add( new AcIndexColor( 151, 255, 127, 191, 255 ) );
      Add( new AcIndexColor( 152, 255, 0, 82, 165 ) );
      Add( new AcIndexColor( 153, 255, 82, 124, 165 ) );
      Add( new AcIndexColor( 154, 255, 0, 63, 127 ) );
      Add( new AcIndexColor( 155, 255, 63, 95, 127 ) );
      Add( new AcIndexColor( 156, 255, 0, 38, 76 ) );
      Add( new AcIndexColor( 157, 255, 38, 57, 76 ) );
      Add( new AcIndexColor( 158, 255, 0, 19, 38 ) );
      Add( new AcIndexColor( 159, 255, 19, 28, 38 ) );
      Add( new AcIndexColor( 160, 255, 0, 63, 255 ) );
      Add( new AcIndexColor( 161, 255, 127, 159, 255 ) );
      Add( new AcIndexColor( 162, 255, 0, 41, 165 ) );
      Add( new AcIndexColor( 163, 255, 82, 103, 165 ) );
      Add( new AcIndexColor( 164, 255, 0, 31, 127 ) );
      Add( new AcIndexColor( 165, 255, 63, 79, 127 ) );
      Add( new AcIndexColor( 166, 255, 0, 19, 76 ) );
      Add( new AcIndexColor( 167, 255, 38, 47, 76 ) );
      Add( new AcIndexColor( 168, 255, 0, 9, 38 ) );
      Add( new AcIndexColor( 169, 255, 19, 23, 38 ) );
      Add( new AcIndexColor( 170, 255, 0, 0, 255 ) );
      Add( new AcIndexColor( 171, 255, 127, 127, 255 ) );
      Add( new AcIndexColor( 172, 255, 0, 0, 165 ) );
      Add( new AcIndexColor( 173, 255, 82, 82, 165 ) );
      Add( new AcIndexColor( 174, 255, 0, 0, 127 ) );
      Add( new AcIndexColor( 175, 255, 63, 63, 127 ) );
      Add( new AcIndexColor( 176, 255, 0, 0, 76 ) );
      Add( new AcIndexColor( 177, 255, 38, 38, 76 ) );
      Add( new AcIndexColor( 178, 255, 0, 0, 38 ) );
      Add( new AcIndexColor( 179, 255, 19, 19, 38 ) );
      Add( new AcIndexColor( 180, 255, 63, 0, 255 ) );
      Add( new AcIndexColor( 181, 255, 159, 127, 255 ) );
      Add( new AcIndexColor( 182, 255, 41, 0, 165 ) );
      Add( new AcIndexColor( 183, 255, 103, 82, 165 ) );
      Add( new AcIndexColor( 184, 255, 31, 0, 127 ) );
      Add( new AcIndexColor( 185, 255, 79, 63, 127 ) );
      Add( new AcIndexColor( 186, 255, 19, 0, 76 ) );
      Add( new AcIndexColor( 187, 255, 47, 38, 76 ) );
      Add( new AcIndexColor( 188, 255, 9, 0, 38 ) );
      Add( new AcIndexColor( 189, 255, 23, 19, 38 ) );
      Add( new AcIndexColor( 190, 255, 127, 0, 255 ) );
      Add( new AcIndexColor( 191, 255, 191, 127, 255 ) );
      Add( new AcIndexColor( 192, 255, 82, 0, 165 ) );
      Add( new AcIndexColor( 193, 255, 124, 82, 165 ) );
      Add( new AcIndexColor( 194, 255, 63, 0, 127 ) );
      Add( new AcIndexColor( 195, 255, 95, 63, 127 ) );
      Add( new AcIndexColor( 196, 255, 38, 0, 76 ) );
      Add( new AcIndexColor( 197, 255, 57, 38, 76 ) );
      Add( new AcIndexColor( 198, 255, 19, 0, 38 ) );
      Add( new AcIndexColor( 199, 255, 28, 19, 38 ) );
      Add( new AcIndexColor( 200, 255, 191, 0, 255 ) );
      Add( new AcIndexColor( 201, 255, 223, 127, 255 ) );
      Add( new AcIndexColor( 202, 255, 124, 0, 165 ) );
      Add( new AcIndexColor( 203, 255, 145, 82, 165 ) );
      Add( new AcIndexColor( 204, 255, 95, 0, 127 ) );
      Add( new AcIndexColor( 205, 255, 111, 63, 127 ) );
      Add( new AcIndexColor( 206, 255, 57, 0, 76 ) );
      Add( new AcIndexColor( 207, 255, 66, 38, 76 ) );
      Add( new AcIndexColor( 208, 255, 28, 0, 38 ) );
      Add( new AcIndexColor( 209, 255, 33, 19, 38 ) );
      Add( new AcIndexColor( 210, 255, 255, 0, 255 ) );
      Add( new AcIndexColor( 211, 255, 255, 127, 255 ) );
      Add( new AcIndexColor( 212, 255, 165, 0, 165 ) );
      Add( new AcIndexColor( 213, 255, 165, 82, 165 ) );
      Add( new AcIndexColor( 214, 255, 127, 0, 127 ) );
      Add( new AcIndexColor( 215, 255, 127, 63, 127 ) );
      Add( new AcIndexColor( 216, 255, 76, 0, 76 ) );
      Add( new AcIndexColor( 217, 255, 76, 38, 76 ) );
      Add( new AcIndexColor( 218, 255, 38, 0, 38 ) );
      Add( new AcIndexColor( 219, 255, 38, 19, 38 ) );
      Add( new AcIndexColor( 220, 255, 255, 0, 191 ) );
      Add( new AcIndexColor( 221, 255, 255, 127, 223 ) );
      Add( new AcIndexColor( 222, 255, 165, 0, 124 ) );
      Add( new AcIndexColor( 223, 255, 165, 82, 145 ) );
      Add( new AcIndexColor( 224, 255, 127, 0, 95 ) );
      Add( new AcIndexColor( 225, 255, 127, 63, 111 ) );
      Add( new AcIndexColor( 226, 255, 76, 0, 57 ) );
      Add( new AcIndexColor( 227, 255, 76, 38, 66 ) );
      Add( new AcIndexColor( 228, 255, 38, 0, 28 ) );
      Add( new AcIndexColor( 229, 255, 38, 19, 33 ) );
      Add( new AcIndexColor( 230, 255, 255, 0, 127 ) );
      Add( new AcIndexColor( 231, 255, 255, 127, 191 ) );
      Add( new AcIndexColor( 232, 255, 165, 0, 82 ) );
      Add( new AcIndexColor( 233, 255, 165, 82, 124 ) );
      Add( new AcIndexColor( 234, 255, 127, 0, 63 ) );
      Add( new AcIndexColor( 235, 255, 127, 63, 95 ) );
      Add( new AcIndexColor( 236, 255, 76, 0, 38 ) );
      Add( new AcIndexColor( 237, 255, 76, 38, 57 ) );
      Add( new AcIndexColor( 238, 255, 38, 0, 19 ) );
      Add( new AcIndexColor( 239, 255, 38, 19, 28 ) );
      Add( new AcIndexColor( 240, 255, 255, 0, 63 ) );
      Add( new AcIndexColor( 241, 255, 255, 127, 159 ) );
      Add( new AcIndexColor( 242, 255, 165, 0, 41 ) );
      Add( new AcIndexColor( 243, 255, 165, 82, 103 ) );
      Add( new AcIndexColor( 244, 255, 127, 0, 31 ) );
      Add( new AcIndexColor( 245, 255, 127, 63, 79 ) );
      Add( new AcIndexColor( 246, 255, 76, 0, 19 ) );
      Add( new AcIndexColor( 247, 255, 76, 38, 47 ) );
      Add( new AcIndexColor( 248, 255, 38, 0, 9 ) );
      Add( new AcIndexColor( 249, 255, 38, 19, 23 ) );
      // Indexes 250 to 255 have equal red, green and blue values, rising from 0 to 255 in steps of
      // 51, so they run from black through greys to white.
      Add( new AcIndexColor( 250, 255, 0, 0, 0 ) );
      Add( new AcIndexColor( 251, 255, 51, 51, 51 ) );
      Add( new AcIndexColor( 252, 255, 102, 102, 102 ) );
      Add( new AcIndexColor( 253, 255, 153, 153, 153 ) );
      Add( new AcIndexColor( 254, 255, 204, 204, 204 ) );
      Add( new AcIndexColor( 255, 255, 255, 255, 255 ) );
    }

    /// <summary>
    /// Reverse lookup by exact match on A, R, G and B; a Color's name plays no part, so Color.Red
    /// and FromArgb(255,255,0,0) behave alike. Worked example: (255,165,0,0) matches only index 12,
    /// so 12 is returned. A color absent from the table, or one stored at two indexes such as
    /// opaque red, returns -1.
    /// </summary>
    public int GetIndexBy( Frms.Color _color ) {
      // ToList collects every match rather than stopping at the first, so the count below can tell
      // one match from several. Each call scans all entries.
      var _Found = this.Where( to => to.A == _color.A && to.R == _color.R && to.G == _color.G && to.B == _color.B ).ToList();
      if ( _Found.Count == 1 ) {
        return _Found[0].Index;
      }
      // The not-found value: -1 is not the index of any entry, so callers must test for it before
      // using the result as a palette number.
      return -1;
    }
    /// <summary>
    /// Forward lookup: finds the entry whose Index equals the argument and converts it to a
    /// System.Drawing color. GetColorBy(12) gives ARGB (255,165,0,0). An argument of 0, 256 or any
    /// negative number gives Color.Transparent, whose alpha of 0 no table entry shares, so that
    /// result cannot be mistaken for a real entry.
    /// </summary>
    public Frms.Color GetColorBy( int _index ) {
      var _Found = this.Where( to => to.Index == _index ).ToList();
      if ( _Found.Count == 1 ) {
        // The int overload of Color.FromArgb throws if any channel lies outside 0..255, so an
        // entry added later with such a value fails here instead of wrapping around.
        return Frms.Color.FromArgb( _Found[0].A, _Found[0].R, _Found[0].G, _Found[0].B );
      }
      // Also returned when two entries share the index, which the built-in table never does, since
      // it holds each of 1..255 exactly once.
      return Frms.Color.Transparent;
    }

    /// <summary>
    /// Returns the stored entry itself and not a copy, because AcIndexColor is a class. Changing
    /// its fields changes what later lookups on this instance return. An index with no entry, or
    /// with several, gives null.
    /// </summary>
    public AcIndexColor Get( int _index ) {
      var _Found = this.Where( to => to.Index == _index ).ToList();
      if ( _Found.Count == 1 ) {
        return _Found[0];
      }
      return null;
    }
  }
}
