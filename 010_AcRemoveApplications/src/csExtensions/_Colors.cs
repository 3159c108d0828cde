/*
 * Converts colors between System.Drawing and WPF System.Windows.Media by copying the four ARGB
 * channels unchanged, and formats a System.Drawing color as hex text.
 */
namespace csExtensions {
  using System.Windows.Media;
  using Wpfs = System.Windows.Media;
  using System.Drawing;
  using Frms = System.Drawing;

  public static class _Colors {
    public static System.Windows.Media.Color dtToMediaColor( this System.Drawing.Color _col ) {
      return System.Windows.Media.Color.FromArgb( _col.A, _col.R, _col.G, _col.B );
    }

    public static System.Drawing.Color dtToSystemColor( this System.Windows.Media.Color _col ) {
      return System.Drawing.Color.FromArgb( _col.A, _col.R, _col.G, _col.B );
    }

    /// <summary>
    /// Alpha comes first, two uppercase hex digits each: opaque red gives "#FFFF0000", the layout
    /// that AcColorSelectDialog's string constructor reads back.
    /// </summary>
    public static string dtToRGBcolorString( this Frms.Color _col ) {
      var _Ret = "#";
      _Ret += _col.A.ToString( "X2" );
      _Ret += _col.R.ToString( "X2" );
      _Ret += _col.G.ToString( "X2" );
      _Ret += _col.B.ToString( "X2" );
      return _Ret;
    }
  }
}
