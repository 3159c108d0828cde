namespace AcAttributeTools.PrisaLor
{
    /// <summary>
    /// Lizenzprüfung beim Laden: acMain.DoLicenseHandling, dann der Hinweis auf eine neue Version im
    /// InfoCenter; danach gilt die Prüfung als beendet. Ist der
    /// Server nicht erreichbar, bleibt das Tool unlizenziert.
    /// </summary>
    internal class LicenseWorker
    {
        private object _ICM;

        internal LicenseWorker(object _icm)
        {
            _ICM = _icm;
        }

        internal void Show()
        {
            try
            {
                acMain.acMain.DoLicenseHandling();
                acMain.acMain.ShowUpdateInfo(_ICM);
            }
            catch
            {
            }
            ToolMain.mInitialize._LizenzInProgress = false;
        }
    }
}
