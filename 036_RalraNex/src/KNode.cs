/*
 * Holds one command entry (a tool name, a command name and an encrypted KPB string) as a
 * serializable object. It travels to remoting clients inside Root and is written to and read from
 * XML through Root's helpers.
 */
using System;
using System.Xml.Serialization;

namespace RalraNex
{
   [Serializable]
    public class KNode : ICloneable
    {
       #region Private Fields

        private string _tool_name;
        private string _befehl_name;
        private string _kpb;

        #endregion

        #region Constructor
        public KNode() { }
        public KNode(string tool_name, string befehl_name, string kpb)
        {
            _tool_name = tool_name;
            _befehl_name = befehl_name;
            _kpb = kpb;
        }

        #endregion

        #region Public Properties

        [XmlElement(ElementName = "Tool")]
        public string Tool
        {
            get { return _tool_name; }
            set { _tool_name = value; }
        }

        public string Befehl
        {
            get { return _befehl_name; }
            set { _befehl_name = value; }
        }

        public string KPB
        {
            get { return _kpb; }
            set { _kpb = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a copy of itself
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Strings are immutable, so passing the same references yields an independent copy;
            // setting a property on the clone leaves the original unchanged.
            return new KNode(_tool_name, _befehl_name, _kpb);
        }
        #endregion
    }
}
