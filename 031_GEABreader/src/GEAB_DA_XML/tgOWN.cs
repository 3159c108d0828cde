using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgOWN
    {

        private tgAddress addressField;

        private string dPNoField;

        private string awardNoField;

        private string acctRecNoField;

        private tgCntryType cntryTypeField;

        private string cntryNameField;

        private tgAddText[] addTextField;

        /// <remarks/>
        public tgAddress Address
        {
            get
            {
                return this.addressField;
            }
            set
            {
                this.addressField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string DPNo
        {
            get
            {
                return this.dPNoField;
            }
            set
            {
                this.dPNoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string AwardNo
        {
            get
            {
                return this.awardNoField;
            }
            set
            {
                this.awardNoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string AcctRecNo
        {
            get
            {
                return this.acctRecNoField;
            }
            set
            {
                this.acctRecNoField = value;
            }
        }

        /// <remarks/>
        public tgCntryType CntryType
        {
            get
            {
                return this.cntryTypeField;
            }
            set
            {
                this.cntryTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string CntryName
        {
            get
            {
                return this.cntryNameField;
            }
            set
            {
                this.cntryNameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AddText")]
        public tgAddText[] AddText
        {
            get
            {
                return this.addTextField;
            }
            set
            {
                this.addTextField = value;
            }
        }
    }
}
