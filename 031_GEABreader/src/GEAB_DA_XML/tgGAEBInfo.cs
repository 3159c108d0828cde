namespace GEABreader.GEAB_DA_XML
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgGAEBInfo
    {

        private tgGAEBInfoVersion versionField;

        private string versDateField;

        private System.DateTime dateField;

        private System.DateTime timeField;

        private bool timeFieldSpecified;

        private string progSystemField;

        private string progNameField;

        private tgGAEBInfoCertific certificField;

        private bool certificFieldSpecified;

        /// <remarks/>
        public tgGAEBInfoVersion Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "gYearMonth")]
        public string VersDate
        {
            get
            {
                return this.versDateField;
            }
            set
            {
                this.versDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime Date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "time")]
        public System.DateTime Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                this.timeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeSpecified
        {
            get
            {
                return this.timeFieldSpecified;
            }
            set
            {
                this.timeFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string ProgSystem
        {
            get
            {
                return this.progSystemField;
            }
            set
            {
                this.progSystemField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string ProgName
        {
            get
            {
                return this.progNameField;
            }
            set
            {
                this.progNameField = value;
            }
        }

        /// <remarks/>
        public tgGAEBInfoCertific Certific
        {
            get
            {
                return this.certificField;
            }
            set
            {
                this.certificField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CertificSpecified
        {
            get
            {
                return this.certificFieldSpecified;
            }
            set
            {
                this.certificFieldSpecified = value;
            }
        }
    }
}
