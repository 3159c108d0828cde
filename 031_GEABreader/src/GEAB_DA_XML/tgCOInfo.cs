using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgCOInfo
    {

        private string cONoField;

        private tgCOPhase cOPhaseField;

        private bool cOPhaseFieldSpecified;

        private tgCOStatus cOStatusField;

        private bool cOStatusFieldSpecified;

        private tgCOInfoCOInit cOInitField;

        private bool cOInitFieldSpecified;

        private tgFText cOReasField;

        private string refBoQCOInfoField;

        private System.DateTime cODateField;

        private bool cODateFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "nonNegativeInteger")]
        public string CONo
        {
            get
            {
                return this.cONoField;
            }
            set
            {
                this.cONoField = value;
            }
        }

        /// <remarks/>
        public tgCOPhase COPhase
        {
            get
            {
                return this.cOPhaseField;
            }
            set
            {
                this.cOPhaseField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool COPhaseSpecified
        {
            get
            {
                return this.cOPhaseFieldSpecified;
            }
            set
            {
                this.cOPhaseFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgCOStatus COStatus
        {
            get
            {
                return this.cOStatusField;
            }
            set
            {
                this.cOStatusField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool COStatusSpecified
        {
            get
            {
                return this.cOStatusFieldSpecified;
            }
            set
            {
                this.cOStatusFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgCOInfoCOInit COInit
        {
            get
            {
                return this.cOInitField;
            }
            set
            {
                this.cOInitField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool COInitSpecified
        {
            get
            {
                return this.cOInitFieldSpecified;
            }
            set
            {
                this.cOInitFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgFText COReas
        {
            get
            {
                return this.cOReasField;
            }
            set
            {
                this.cOReasField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string RefBoQCOInfo
        {
            get
            {
                return this.refBoQCOInfoField;
            }
            set
            {
                this.refBoQCOInfoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime CODate
        {
            get
            {
                return this.cODateField;
            }
            set
            {
                this.cODateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CODateSpecified
        {
            get
            {
                return this.cODateFieldSpecified;
            }
            set
            {
                this.cODateFieldSpecified = value;
            }
        }
    }
}
