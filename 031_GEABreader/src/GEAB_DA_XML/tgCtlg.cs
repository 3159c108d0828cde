using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgCtlg
    {

        private string ctlgIDField;

        private tgCtlgType ctlgTypeField;

        private string ctlgNameField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CtlgID
        {
            get
            {
                return this.ctlgIDField;
            }
            set
            {
                this.ctlgIDField = value;
            }
        }

        /// <remarks/>
        public tgCtlgType CtlgType
        {
            get
            {
                return this.ctlgTypeField;
            }
            set
            {
                this.ctlgTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CtlgName
        {
            get
            {
                return this.ctlgNameField;
            }
            set
            {
                this.ctlgNameField = value;
            }
        }
    }
}
