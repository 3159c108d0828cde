using System;

namespace frmsExtensions
{
    /// <summary>
    /// Kombiniert Extension und Beschreibung in einer Datenstruktur
    /// </summary>
    public struct FileExtension
    {
        /// <summary>
        /// Extension bzw. Format
        /// </summary>
        public string Extension;
        /// <summary>
        /// Beschreibung
        /// </summary>
        public string Description;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="_e">String: Extension bzw. Format</param>
        /// <param name="_d">String: Beschreibung</param>
        public FileExtension(string _e, string _d)
        {
            // Both values are stored as given, and either may be null. A default instance has both
            // null.
            this.Extension = _e;
            this.Description = _d;
        }
    }
}
