/*
 * Wraps the list of command entries sent to clients and offers lookup by tool and command, deep
 * copying, and XML file reading and writing through XmlSerializer. create_kredit_object fills it.
 * The two XML helpers take any serializable type, not only Root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace RalraNex
{
    [Serializable]
    public class Root
    {
        #region Private Fields

        private List<KNode> _kNodes;

        #endregion

        #region Constructors


        public Root() { }
        public Root(List<KNode> kNodes)
        {
            _kNodes = kNodes;
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Serialized as a KNodes element with one KNode child per entry.
        /// </summary>
        [XmlArrayItem("KNode", typeof(KNode))]
        [XmlArray("KNodes")]
        public List<KNode> KNodes
        {
            get { return _kNodes; }
            set { _kNodes = value; }
        }

        #endregion


        #region public funktion

        /// <summary>
        /// finde einen KNote mittels Toolname und Befehlname
        /// </summary>
        /// <param name="tool_name"></param>
        /// <param name="befehl_name"></param>
        /// <returns>der gesuchte Knote oder wenn nichts gefunden wurde null</returns>
        public KNode find_kNode(string tool_name, string befehl_name)
        {
            //uppercase bearbeitung für den vergleich

            tool_name = tool_name.ToUpper();
            // Both sides are upper-cased with the current culture, so the match ignores case. A
            // null argument, a null list, or a node with a null Tool or Befehl throws
            // NullReferenceException.
            befehl_name = befehl_name.ToUpper();

            //Schleife zum checken
            for (int i = 0; i < _kNodes.Count; i++)
            {
                // A linear scan returns the first match, so when a pair appears twice the later
                // entry is never found; null means no match.
                string name_tool_doc = _kNodes[i].Tool.ToUpper();
                string name_befehl_doc = _kNodes[i].Befehl.ToUpper();
                if (name_tool_doc == tool_name && name_befehl_doc == befehl_name)
                {
                    return _kNodes[i];
                }

            }

            return null;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a copy of itself
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // A null list stays null and null entries stay null; every other KNode is cloned, so
            // the copy shares no node objects with the original.
            List<KNode> nodes = null;
            if (_kNodes != null)
            {
                nodes = new List<KNode>();
                foreach (KNode node in _kNodes)
                {
                    nodes.Add(node == null ? null : (KNode)node.Clone());
                }
            }
            return new Root(nodes);
        }



        //liest xml datei
        public bool GetObjectFromXML(string XMLPath, out object NewObject, Type NewType)
        {
            StreamReader SR = null;
            try
            {
                SR = new StreamReader(XMLPath);
                XmlSerializer Serialize = new XmlSerializer(NewType);
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are rejected and no resolver is set, so the reader does not fetch external
                // entities or document type definitions.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                XmlReader reader = XmlReader.Create(SR, settings);
                NewObject = Serialize.Deserialize(reader);
                return true;
            }
            catch (Exception) //Fehler:
            {
                // Any failure, whether a missing file or the wrong format, yields false with
                // NewObject set to null; the finally block closes the stream in both cases.
                NewObject = null;
                return false;
            }
            finally //immer ausführen
            {
                if (SR != null)
                {
                    SR.Close();
                }
            }
        }


        //schreibt in eine xml datei
        public bool SetObjectToXML(string NewFileName, object NewObject)
        {
            StreamWriter SW = null;
            try
            {

                FileStream File = null;
                bool TryOpenFile = false;
                int Tries = 0;
                //wartet bis zu 5 s, danach schlägt das Schreiben fehl
                while (TryOpenFile == false && System.IO.File.Exists(NewFileName) && Tries++ < 50)
                {
                    try
                    {
                        File = new FileStream(NewFileName, FileMode.Open, FileAccess.Write);
                        TryOpenFile = true;
                    }
                    catch (Exception)
                    {
                        TryOpenFile = false;
                        System.Threading.Thread.Sleep(100);
                    }
                }

                // The probe stream only waits for the file to become writable and is closed at
                // once. If every attempt fails, writing still goes ahead, and a file that is still
                // locked makes the FileStream below throw, so false is returned.
                if (File != null)
                {
                    File.Close();
                }

                XmlSerializer XmlSer = new XmlSerializer(NewObject.GetType());
                // FileMode.Create truncates an existing file, and the text is written as UTF-16
                // through Encoding.Unicode. A null NewObject throws at GetType and yields false.
                // Closing the StreamWriter in finally also closes FS.
                FileStream FS = new FileStream(NewFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                SW = new StreamWriter(FS, System.Text.Encoding.Unicode);
                XmlSer.Serialize(SW, NewObject);
                return true;
            }
            catch //Fehler:
            {
                return false;
            }
            finally //immer ausführen
            {
                if (SW != null)
                {
                    SW.Close();
                }
            }

        }

        #endregion
    }
}
