/*
 * Wraps an AutoCAD drawing and ties it to a GAEB bill-of-quantities XML file whose path is stored
 * in a custom drawing property. On construction it reads that property and loads the file if the
 * property is present; otherwise it either asks the user to pick a file or prints a hint to the
 * command line. Loading parses the file twice: once through GEABxml into a generic item tree, and
 * once through XmlSerializer into the typed tgGAEB object. Each instance adds itself to
 * pInitialize._GeabDocs, keyed by its Document.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.EditorInput;
using System.Windows.Forms;
using AcObjectExtensions;
using System.Xml.Serialization;
using System.IO;
using GEABreader;
using GEABreader.BindingModel;
using SYDEFEN.Utilities;
using SYDEFEN.ToolMain;
using GEAB_DA_XML = GEABreader.GEAB_DA_XML;

namespace SYDEFEN
{
    public class mDocument : IDisposable
    {
        private string _xmlFile;
        private Document _doc;
        private GEABxml _gaeb;
        private bool _PaletteIsVisible;
        private Dictionary<string, int> _IdColorZuordnung;
        private GEAB_DA_XML.tgGAEB _gaebObject;
        private GenericGaebItem _RootItem;


        public string XmlFile
        {
            get { return _xmlFile; }
            set { _xmlFile = value; }
        }

        public bool IsLinkedToLV
        {
            // LoadGEAB sets the path to null when GEABxml.Load fails, so a failed load reads here
            // as unlinked.
            get { return _xmlFile != null && _xmlFile != ""; }
        }

        public Database Database
        {
            get { return _doc.Database; }
        }

        private Editor _ed
        {
            get { return _doc.Editor; }
        }

        public bool PaletteIsVisible
        {
            get { return _PaletteIsVisible; }
            set { _PaletteIsVisible = value; }
        }

        public Dictionary<string, int> IdColorZuordnung
        {
            get { return _IdColorZuordnung; }
            set { _IdColorZuordnung = value; }
        }

        public GenericGaebItem RootItem
        {
            get { return _RootItem; }
            set { _RootItem = value; }
        }

        public GEAB_DA_XML.tgGAEB GaebObject
        {
            get { return _gaebObject; }
            set { _gaebObject = value; }
        }

        public mDocument(Document _d)
        {
            _doc = _d;
            // Initialization runs before registration, so the dictionary receives the instance
            // only after loading has finished or failed. If the document is already a key, the
            // existing entry is kept and this instance is not stored.
            mInitialize();

            if (!pInitialize._GeabDocs.ContainsKey(_doc))
                pInitialize._GeabDocs.Add(_doc, this);
        }

        private void mInitialize()
        {
            Dictionary<string, string> prop = DrawingProperties.dtGetCostumProperties(this.Database);
            if (prop.ContainsKey("CIVLIPLUS-LEISTUNGSVERZEICHNIS"))
            {
                LinkLVHelpers.RegAppInDocument(Database);
                _xmlFile = prop["CIVLIPLUS-LEISTUNGSVERZEICHNIS"];
                LoadGEAB();
            }
            else
            {
                // This setting chooses between a yes/no dialog and a command-line message for
                // drawings that are not yet linked.
                if (Constants.AskForLinkNewDocuments)
                {
                    DialogResult dr = MessageBox.Show("Zeichnung ist keinem Leistungsverzeichnis zugeordnet.\nMöchten Sie die Zeichnung einem Leistungsverzeichnis zuordnen?", "civil+plus", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        LinkLVHelpers.RegAppInDocument(Database);
                        string sFi = LinkLVHelpers.Select_LV(this.Database);
                        // An empty result means no file was chosen, so _xmlFile stays null and the
                        // drawing remains unlinked.
                        if (sFi != "")
                        {
                            _xmlFile = sFi;
                            LoadGEAB();
                        }
                    }
                }
                else
                {
                    _ed.WriteMessage("\nZeichnung ist keinem Leistungsverzeichnis zugeordnet!\n Zum Zuordnen \"CP-LinkDocumentToLV\" aufrufen!");
                }
            }
        }

        public void LoadGEAB()
        {
            _gaeb = GEABxml.Load(_xmlFile);
            // Load has already shown its error; the drawing stays unlinked.
            if (_gaeb == null) { _xmlFile = null; return; }
            _RootItem = _gaeb.LoadAsGenericGaebItem();

            // The reader is opened before the try block and closed in finally, even when
            // Deserialize throws. On failure the message box shows the error, and _gaebObject
            // keeps the empty tgGAEB created just before the call.
            StreamReader file = new StreamReader(_xmlFile, Encoding.UTF8);
            XmlSerializer xmlserializer = new XmlSerializer(typeof(GEAB_DA_XML.tgGAEB));
            _gaebObject = new GEAB_DA_XML.tgGAEB();
            try
            {
                _gaebObject = (GEAB_DA_XML.tgGAEB)xmlserializer.Deserialize(file);

                FileInfo fi = new FileInfo(_xmlFile);
                // Builds the path of a sibling file with the same base name. For example,
                // "C:\lv\proj.x83" becomes "C:\lv\proj.xml". If that file is missing, the colour
                // map is reset to empty; if it exists, the field is left unchanged.
                string sFileNameToXML = fi.DirectoryName + "\\" + fi.Name.Substring(0, fi.Name.Length - fi.Extension.Length) + ".xml";
                if (!File.Exists(sFileNameToXML))
                {
                    _IdColorZuordnung = new Dictionary<string,int>();
                }

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "FEHLER");
            }
            finally
            {
                file.Close();
            }
        }

        public void Dispose()
        {
            // Only these three references are cleared. The _GeabDocs entry, _gaebObject and
            // _RootItem keep their values.
            _xmlFile = null;
            _doc = null;
            _gaeb = null;
        }
    }
}
