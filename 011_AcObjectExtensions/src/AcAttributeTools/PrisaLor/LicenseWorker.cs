namespace AcAttributeTools.PrisaLor
{
    /// <summary>
    /// Lizenzprüfung beim Laden (acMain.DoLicenseHandling); danach gilt die Prüfung als beendet.
    /// </summary>
    internal class LicenseWorker
    {
        internal void Show()
        {
            acMain.acMain.DoLicenseHandling();
            ToolMain.mInitialize._LizenzInProgress = false;
        }
    }
}
