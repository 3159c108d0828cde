/*
 * Asks the service client for an update location for a tool ID and version, downloads the file
 * from there into a per-tool, per-AutoCAD-version folder under local application data, and starts
 * it. Failures come back as an empty location or as false, so loadAndExecuteUpdate starts the
 * program only after a download succeeded. loadUpdate and executeUpdate each build the same path
 * on their own, so the two must stay alike.
 */
using System;
using System.Net;
using System.Diagnostics;

namespace SYDEFEN.PrisaLor
{
    static public class Update
    {
        static public string checkUpdate(int _toolID, string _toolVersion)
        {
            try
            {

                SYDEFEN.CyveLio.CyveLioClient client = new SYDEFEN.CyveLio.CyveLioClient(
                    Connector.ConfigBinding(), Connector.Address());
                client.Open();
                string updateLocation = client.getUpdateLocation(_toolID, _toolVersion);
                client.Close();
                return updateLocation;
            }
            catch
            {
                // Any exception while opening, querying or closing the client yields an empty
                // string, which loadUpdate treats as no update.
                return "";
            }
        }

        static public void loadAndExecuteUpdate(int _toolID, string _toolVersion, string _toolName, string _acadVersion)
        {
            if (loadUpdate(checkUpdate(_toolID, _toolVersion), _toolName, _acadVersion))
            {
                executeUpdate(_toolName,_acadVersion);
            }
        }

        public static bool loadUpdate(string location, string _toolName, string _acadVersion)
        {
            // give back if location is empty
            if (location.Trim() == "") { return false; }
            // give back if unable to load
            WebClient wc = new WebClient();
            try
            {
                wc.DownloadFile(location, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                        "\\ZENVEVEX"
                        + "\\" + _toolName + "_" + _acadVersion + "\\"
                        + "codupdate.exe");
            }
            catch (Exception)
            {
                // Any download error returns false, so executeUpdate is not reached.
                return false;
            }
            
            return true;
        }

        static private void executeUpdate(string _toolName, string _acadVersion)
        {
            Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                "\\ZENVEVEX"
                + "\\" + _toolName + "_" + _acadVersion + "\\"
                + "codupdate.exe");
        }
    }
}
