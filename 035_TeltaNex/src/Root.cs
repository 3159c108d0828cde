/*
 * Wraps the KNode list, which is serialized as a KNodes XML array, and lets callers look up
 * entries by name and copy the list. It also reads or writes any object from or to an XML file
 * through XmlSerializer. The two file methods do not use Root's own data: callers pass the type to
 * read or the object to write, and both methods signal failure by returning false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using System.Xml.Schema;
using System.Windows.Forms;

namespace TeltaNex
{
    [Serializable]
    public class Root
    {
        public Root()
        { }
        public Root(List<KNode> kNodes)
        {
            _kNodes = kNodes;
        }
        private List<KNode> _kNodes;
        [XmlArray("KNodes")]
        [XmlArrayItem("KNode", typeof(KNode))]
        public List<KNode> KNodes
        {
            get { return _kNodes; }
            set { _kNodes = value; }
        }

        public KNode find_kNode(String tool_name, String befehl_name)
        {
            // Both sides are upper-cased, so the match ignores case. The first matching node wins,
            // and null means there was no match. The arguments and the list must be non-null.
            tool_name = tool_name.ToUpper();
            befehl_name = befehl_name.ToUpper();
            for (int i = 0; i < _kNodes.Count; i++)
            {
                // These getters may fill the names from KPB on the fly, so nodes loaded with only
                // KPB can still match.
                String toolname1 = _kNodes[i].get_toolName().ToUpper();
                String befehlname1 = _kNodes[i].get_befehlName().ToUpper();

                if (toolname1 == tool_name && befehlname1 == befehl_name)
                {
                    return _kNodes[i];
                }
            }
            return null;
        }


        /// <summary>
        /// Builds a new Root over a new list that holds a clone of each node, so editing the copy's
        /// nodes leaves this Root's nodes unchanged. Null entries stay null, and a null list gives
        /// a Root with a null list.
        /// </summary>
        public object Clone()
        {
            List<KNode> kNodes = null;
            if (_kNodes != null)
            {
                kNodes = new List<KNode>(_kNodes.Count);
                foreach (KNode kNode in _kNodes)
                {
                    kNodes.Add(kNode == null ? null : (KNode)kNode.Clone());
                }
            }
            return new Root(kNodes);
        }

        public bool GetObjectFromXML(String XMLPath, out Object NewObject, System.Type NewType)
        {
            StreamReader XMLStream = null;
            try
            {
                XMLStream = new StreamReader(XMLPath);
                XmlSerializer newSerializer = new XmlSerializer(NewType);
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are skipped and no resolver is set, so parsing does not fetch external
                // entities or DTD files.
                settings.DtdProcessing = DtdProcessing.Ignore;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(XMLStream, settings))
                {
                    // By default, disposing the reader does not close the stream (CloseInput is
                    // false), so the finally block closes it.
                    NewObject = newSerializer.Deserialize(reader);
                }
                return true;
            }
            catch (Exception Ex)
            {
                NewObject = null;
                MessageBox.Show("ERROR!\r" + Ex.Message);
                return false;
            }
            finally
            {
                if (XMLStream != null) XMLStream.Close();
            }

        }

        public bool SetObjectToXML(String NewFileName, Object NewObject)
        {
            StreamWriter XMLStream = null;
            try
            {
                //TEST IF FILE IS NOT ALREADY USE BY ANOTHER APP
                FileStream FLTest = null;
                bool OK = false;
                // Keeps retrying until the file can be opened for writing, showing each error. If
                // the user cancels at an error, false is returned.
                while (!OK)
                {
                    try
                    {
                        // OpenOrCreate creates a missing file, so this check can leave an empty
                        // file behind even if serializing fails later.
                        FLTest = new FileStream(NewFileName, FileMode.OpenOrCreate, FileAccess.Write);
                        OK = true;
                    }
                    catch (Exception Ex)
                    {
                        if (MessageBox.Show(Ex.Message, "", MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                            return false;
                        OK = false;
                    }

                }

                FLTest.Close();

                XmlSerializer newSerializer = new XmlSerializer(NewObject.GetType());
                // FileMode.Create truncates the file, and Encoding.Unicode writes UTF-16 with a
                // byte order mark. Closing the writer in the finally block also closes FS.
                FileStream FS = new FileStream(NewFileName, FileMode.Create, FileAccess.Write);
                XMLStream = new StreamWriter(FS, Encoding.Unicode);
                newSerializer.Serialize(XMLStream, NewObject);
                return true;
            }
            catch
            {
                // Failures after the write check, such as a null NewObject, return false without
                // showing a message.
                return false;
            }
            finally
            {
                if (XMLStream != null) XMLStream.Close();
            }

        }
    }
}
