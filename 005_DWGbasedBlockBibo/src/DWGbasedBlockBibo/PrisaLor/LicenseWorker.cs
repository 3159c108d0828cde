using Autodesk.AutoCAD.AcInfoCenterConn;

namespace DWGbasedBlockBibo.PrisaLor
{
    /// <summary>
    /// Lizenzprüfung beim Laden: holt die Lizenz vom Server (acMain.DoLicenseHandling), zeigt neue
    /// Versionen im InfoCenter und meldet danach die Prüfung als beendet. Ist der Server nicht
    /// erreichbar, bleibt das Tool unlizenziert.
    /// </summary>
    internal class LicenseWorker
    {
        private InfoCenterManager _ICM;

        internal LicenseWorker(InfoCenterManager _icm)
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
