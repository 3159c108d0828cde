namespace ElroLor.Tools.DwgBasedBibo
{
    /// <summary>
    /// Einstellungen der Blockbibliothek (DwgBasedBibo.xml): Ordner der Bibliothek, Bildgröße
    /// ("16", "24", "32") und Skalierung ("0" nein, "1" ja).
    /// </summary>
    public class BlockBibliothekConfig
    {
        public string DwgPath;
        public string ImageSize;
        public string Scaling;

        public BlockBibliothekConfig()
        {
        }

        public BlockBibliothekConfig(bool _Defaults)
        {
            if (_Defaults)
            {
                DwgPath = "";
                ImageSize = "32";
                Scaling = "0";
            }
        }
    }
}
