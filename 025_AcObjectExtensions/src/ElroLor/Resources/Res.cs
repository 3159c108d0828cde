using System.Globalization;

namespace ElroLor.Resources
{
    /// <summary>
    /// Texte des Tools; LanguageHandling setzt ihre Sprache. Ein Tool mit eigenen Texten ergänzt sie
    /// in einem eigenen Teil dieser Klasse.
    /// </summary>
    internal partial class Res
    {
        internal static CultureInfo Culture { get; set; }
    }
}
