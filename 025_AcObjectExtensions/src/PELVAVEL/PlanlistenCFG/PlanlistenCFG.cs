/*
 * Holds a plan-list header configuration: a header name plus a list of attribute names. It stores
 * and loads that configuration with XmlSerializer in plankopfCFG.xml. The file's directory is read
 * from the InstallPath value under HKEY_CURRENT_USER\SOFTWARE\ZENVEVEX\Planlistenkopf, falling
 * back to the directory of the executing assembly. serialize writes the current instance and
 * deserialize returns a new one. Both report failures in a message box instead of throwing.
 * attributeExists checks an attribute name against the list, ignoring case.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using Exception = System.Exception;


using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Windows;



namespace PELVAVEL.PlanlistenCFG
{
    public class PlanlistenCFG
    {
        private static string RegMainSubKey = "SOFTWARE";
        private static string RegProgGroup = "ZENVEVEX";
        private static string RegProgName = "Planlistenkopf";
        /// <summary>
        /// Public fields are what XmlSerializer writes and reads; private static registry names are
        /// not serialized.
        /// </summary>
        public string PlankopfName;
        public List<string> Attribute;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the instance in
        /// deserialize.
        /// </summary>
        public PlanlistenCFG() { }
        public PlanlistenCFG(string _n, List<string> _atts)
        {
            PlankopfName = _n;
            Attribute = _atts;
        }

        /// <summary>
        /// Den Registry-Schlüssel des Programms ermitteln (wird bei Bedarf angelegt)
        /// </summary>
        private static RegistryKey getRegKey()
        {
            // Opens HKCU\SOFTWARE writable; CreateSubKey then opens or creates each level, so the
            // program key exists after the first call.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(RegMainSubKey, true);
            RegistryKey folder = key.CreateSubKey(RegProgGroup);
            return folder.CreateSubKey(RegProgName);
        }
        /// <summary>
        /// Den Install-Path aus der Registry ermitteln
        /// </summary>
        private static String getInstallPath()
        {
            string instpath = null;
            RegistryKey regkey = getRegKey();

            if (regkey.GetValueNames().Contains("InstallPath"))
            {
                instpath = (string)regkey.GetValue("InstallPath");
            }
            else
            {
                // On the first run the assembly directory is stored, but null is still returned;
                // getXMLFileName then falls back to that same directory, so the first run and
                // later runs resolve to the same file.
                string path = System.IO.Path.GetDirectoryName(
                    System.Reflection.Assembly.GetExecutingAssembly().Location);
                regkey.SetValue("InstallPath", path);
            }
            return instpath;
        }

        /// <summary>
        /// Die Planlisten-Konfiguration serialisieren
        /// </summary>
        /// <returns>erfolgreich ja(true)/nein(false)</returns>
        public bool serialize()
        {
            FileStream fsStream = null;
            bool _erg = true;

            try
            {
                //XML-Serializer für die Klasse aufsetzen
                XmlSerializer xmlSer = new XmlSerializer(typeof(PlanlistenCFG));

                //Writer für die XML-Datei
                fsStream = new FileStream(getXMLFileName(), FileMode.Create, FileAccess.Write);

                //Datei erstellen mittels Serializer
                xmlSer.Serialize(fsStream, this);
                fsStream.Flush();
            }
            catch (Exception ex)
            {
                string mess = "Die Planlisten-Konfiguration konnte nicht serialisiert werden. \n";
                mess += ex.Message;
                MessageBox.Show(mess);
                // Exceptions are not rethrown; the caller only sees false.
                _erg = false;
            }
            finally
            {
                // Runs on success and on failure, so the file handle is released even when
                // Serialize throws partway through.
                if (fsStream != null)
                {
                    fsStream.Close();
                    fsStream = null;
                }
            }

            return _erg;
        }

        /// <summary>
        /// Die Planlisten-Konfiguration deserialisieren
        /// </summary>
        /// <returns>erstelle Klasse</returns>
        public static PlanlistenCFG deserialize()
        {
            // Stays null when the file is missing or its XML does not match the class; callers
            // must check for null.
            PlanlistenCFG erg = null;

            StreamReader reader = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(PlanlistenCFG));
                reader = new StreamReader(getXMLFileName());
                erg = (PlanlistenCFG)ser.Deserialize(reader);
            }
            catch (Exception ex)
            {
                string mess = "Die Planlisten-Konfiguration konnte nicht deserialisiert werden. \n";
                mess += ex.Message;
                MessageBox.Show(mess);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
            return erg;
        }


        private static string getXMLFileName()
        {
            //Pfad der XML-Datei ermitteln
            string path = getInstallPath();
            if (path == null)
            {
                path = System.IO.Path.GetDirectoryName(
                System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
            // Example: an InstallPath of D:\Plan gives D:\Plan\plankopfCFG.xml.
            string xmlFile = path + @"\plankopfCFG.xml";
            return xmlFile;
        }


        /// <summary>
        /// Existiert das als Parameter übergebene Attribut?
        /// </summary>
        public bool attributeExists(string _att)
        {
            // Only the argument is trimmed; stored names are upper-cased but not trimmed, so a
            // stored " NAME" matches neither "name" nor " name". Attribute must not be null, or
            // the loop throws.
            _att = _att.Trim().ToUpper();
            foreach (string str in this.Attribute)
            {
                if (str.ToUpper() == _att)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
