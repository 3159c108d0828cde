using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgInsAs
    {

        private string insAsNameField;

        private System.DateTime insAsDateField;

        private string insAsNoField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string InsAsName
        {
            get
            {
                return this.insAsNameField;
            }
            set
            {
                this.insAsNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime InsAsDate
        {
            get
            {
                return this.insAsDateField;
            }
            set
            {
                this.insAsDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string InsAsNo
        {
            get
            {
                return this.insAsNoField;
            }
            set
            {
                this.insAsNoField = value;
            }
        }
    }
}
