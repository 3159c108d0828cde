/*
 * Holds a tool name and a befehl name for one entry. They are either given directly or recovered
 * from the KPB string, which is passed through Func.decrypt and split on '+'. Recovery runs in the
 * three-argument constructor and again from the getters while a name is still missing, so nodes
 * loaded with only KPB still yield names.
 */
using System;
using System.Xml.Serialization;

namespace TeltaNex
{
    [Serializable]
    public class KNode : ICloneable
    {
        #region Constructor

        public KNode()
        { }
        public KNode(String tool_name, String befehl_name, String kpb)
        {
            _tool_name = tool_name;
            _befehl_name = befehl_name;
            _kpb = kpb;

            // With a non-empty kpb, the names taken from kpb replace the tool_name and befehl_name
            // just assigned.
            determine_tool_befehl();
            
        }
     
        #endregion

        #region Attributes
        private String _tool_name;
        private String _befehl_name;
        private String _kpb;        
        #endregion

        #region Methods

        #region ICloneable Members

        public object Clone()
        {
            // A shallow copy is enough because every field is an immutable string.
            return MemberwiseClone();
        }

        #endregion
        private void determine_tool_befehl()
        {
            if (_kpb != "")
            {
                String text = Func.decrypt(_kpb);
                // The decrypted text must hold at least one '+'. For "a+b+c" the tool is "a", the
                // befehl is "b", and "c" is ignored.
                String[] array = text.Split('+');
                _tool_name = array[0];
                _befehl_name = array[1];
            }


        }

        public String get_toolName()
        {
            if (_tool_name == null || _tool_name == "")
            {
                determine_tool_befehl();
            }
            return _tool_name;
        }


        public String get_befehlName()
        {
            if (_befehl_name == null || _befehl_name == "")
            {
                determine_tool_befehl();
            }
            return _befehl_name;
        }
        #endregion

        #region XmlAttributes

        [XmlElement(ElementName = "Tool")]
        public String Tool
        {
            get { return _tool_name; }
            set { _tool_name = value; }
        }
        [XmlElement(ElementName = "Befehl")]
        public String Befehl
        {
            get
            {
                // Unlike get_befehlName, only null triggers recovery here, so an empty value is
                // returned as it is. The Tool getter never recovers.
                if (_befehl_name == null)
                {
                    determine_tool_befehl();
                }
                return _befehl_name;
            }
            set { _befehl_name = value; }
        }
        [XmlElement(ElementName = "KPB")]
        public String KPB
        {
            get { return _kpb; }
            set { _kpb = value; }
        }
        #endregion
    }
}
