/*
 * Property bag for one row: visibility, icon image, label text, progress count and maximum.
 */
using System.Windows;
using System.Windows.Controls;

namespace frmsExtensions.ProgressViewer
{
    internal class ProgressItem
    {
        public Visibility progressVisibility { get; set; }
        public Image icon { get; set; }
        public string item { get; set; }
        public int progress { get; set; }
        public int max { get; set; }
    }
}
