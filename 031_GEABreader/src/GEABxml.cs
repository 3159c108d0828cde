/*
 * Loads a GAEB DA XML file by deserializing it into the generated tgGAEB type. The project info
 * and award parts are then wrapped in ProjectInfo and Award objects, and the award's position tree
 * can be handed out as a GenericGaebItem tree or as a WinForms TreeNode tree. The only way to get
 * an instance is Load, which returns null after showing a message box if reading fails.
 */
using System;
using System.IO;
using System.Linq;

using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;

using GEABreader.GEAB_DA_XML;
using GEABreader.Objects;

namespace GEABreader
{
    public class GEABxml
    {
        private ProjectInfo _ProjectInfo;
        private Award _content;
        private tgGAEB _current;

        public ProjectInfo ProjectInfo
        {
            get { return _ProjectInfo; }
            set { _ProjectInfo = value; }
        }

        public Award Content
        {
            get { return _content; }
            set { _content = value; }
        }


        /// <summary>
        /// Private, so every instance comes from a successfully deserialized document through Load.
        /// </summary>
        private GEABxml(tgGAEB _cd)
        {
            _current = _cd;
            _ProjectInfo = new ProjectInfo(_current.PrjInfo);
            _content = new GEABreader.Objects.Award(_current.Award);
        }


        public static GEABxml Load(string _xmlFileName)
        {
            // Create an instance of the XmlSerializer specifying the type to use.
            StreamReader _reader = null;
            XmlSerializer _serializer = new XmlSerializer(typeof(tgGAEB));
            XmlReaderSettings _settings = new XmlReaderSettings();
            // DTDs are skipped and no external resources are resolved while reading.
            _settings.DtdProcessing = DtdProcessing.Ignore;
            _settings.XmlResolver = null;

            try
            {
                _reader = new StreamReader(_xmlFileName);
                // Use the Deserialize method to restore the object's state with
                // data from the XML document. 
                return new GEABxml((tgGAEB)_serializer.Deserialize(XmlReader.Create(_reader, _settings)));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "FEHLER");
                return null;
            }
            finally
            {
                // Closes the file on success and on failure alike; the null check covers a
                // StreamReader constructor that threw before the assignment.
                _reader?.Close();
            }
        }

        public BindingModel.GenericGaebItem LoadAsGenericGaebItem()
        {
            // The currency name is passed into the conversion and also set on the returned root
            // item.
            BindingModel.GenericGaebItem bObject = _content.AwardPosition.GetAsGenericGaebItem(_ProjectInfo.WährungBezeichnung);
            bObject.Currency = _ProjectInfo.WährungBezeichnung;
            return bObject;
        }

        public TreeNode LoadAsTreeNode()
        {
            TreeNode node = _content.AwardPosition.GetAsTreeNode();
            return node;
        }
    }
} // namespace GEABreader
