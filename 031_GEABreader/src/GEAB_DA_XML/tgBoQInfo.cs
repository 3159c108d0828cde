using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgBoQInfo
    {

        private string nameField;

        private string lblBoQField;

        private tgCPVCode[] cPVCodeField;

        private string cONoField;

        private tgCOStatus cOStatusField;

        private System.DateTime dateField;

        private bool dateFieldSpecified;

        private tgBoQInfoOutlCompl outlComplField;

        private tgBoQBkdn[] boQBkdnField;

        private tgBoQInfoNoUPComps noUPCompsField;

        private string lblUPComp1Field;

        private string lblUPComp2Field;

        private string lblUPComp3Field;

        private string lblUPComp4Field;

        private string lblUPComp5Field;

        private string lblUPComp6Field;

        private string lblTimeField;

        private tgCtlgAssign[] ctlgAssignField;

        private tgTotals totalsField;

        private tgCtlg[] ctlgField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblBoQ
        {
            get
            {
                return this.lblBoQField;
            }
            set
            {
                this.lblBoQField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CPVCode")]
        public tgCPVCode[] CPVCode
        {
            get
            {
                return this.cPVCodeField;
            }
            set
            {
                this.cPVCodeField = value;
            }
        }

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
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateSpecified
        {
            get
            {
                return this.dateFieldSpecified;
            }
            set
            {
                this.dateFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgBoQInfoOutlCompl OutlCompl
        {
            get
            {
                return this.outlComplField;
            }
            set
            {
                this.outlComplField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("BoQBkdn")]
        public tgBoQBkdn[] BoQBkdn
        {
            get
            {
                return this.boQBkdnField;
            }
            set
            {
                this.boQBkdnField = value;
            }
        }

        /// <remarks/>
        public tgBoQInfoNoUPComps NoUPComps
        {
            get
            {
                return this.noUPCompsField;
            }
            set
            {
                this.noUPCompsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblUPComp1
        {
            get
            {
                return this.lblUPComp1Field;
            }
            set
            {
                this.lblUPComp1Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblUPComp2
        {
            get
            {
                return this.lblUPComp2Field;
            }
            set
            {
                this.lblUPComp2Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblUPComp3
        {
            get
            {
                return this.lblUPComp3Field;
            }
            set
            {
                this.lblUPComp3Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblUPComp4
        {
            get
            {
                return this.lblUPComp4Field;
            }
            set
            {
                this.lblUPComp4Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblUPComp5
        {
            get
            {
                return this.lblUPComp5Field;
            }
            set
            {
                this.lblUPComp5Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblUPComp6
        {
            get
            {
                return this.lblUPComp6Field;
            }
            set
            {
                this.lblUPComp6Field = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string LblTime
        {
            get
            {
                return this.lblTimeField;
            }
            set
            {
                this.lblTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CtlgAssign")]
        public tgCtlgAssign[] CtlgAssign
        {
            get
            {
                return this.ctlgAssignField;
            }
            set
            {
                this.ctlgAssignField = value;
            }
        }

        /// <remarks/>
        public tgTotals Totals
        {
            get
            {
                return this.totalsField;
            }
            set
            {
                this.totalsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Ctlg")]
        public tgCtlg[] Ctlg
        {
            get
            {
                return this.ctlgField;
            }
            set
            {
                this.ctlgField = value;
            }
        }
    }
}
