using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgMastAgrInfo
    {

        private YesNo bidUpDownField;

        private bool bidUpDownFieldSpecified;

        private string mastAgrLblField;

        private System.DateTime mastAgrBegField;

        private object itemField;

        private System.DateTime mastAgrDateField;

        private bool mastAgrDateFieldSpecified;

        private string mastAgrVersField;

        private decimal totContrValField;

        private bool totContrValFieldSpecified;

        private decimal minContrValField;

        private bool minContrValFieldSpecified;

        private decimal minContrAwdField;

        private bool minContrAwdFieldSpecified;

        private decimal maxContrValField;

        private bool maxContrValFieldSpecified;

        private tgContrValCode contrValCodeField;

        /// <remarks/>
        public YesNo BidUpDown
        {
            get
            {
                return this.bidUpDownField;
            }
            set
            {
                this.bidUpDownField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidUpDownSpecified
        {
            get
            {
                return this.bidUpDownFieldSpecified;
            }
            set
            {
                this.bidUpDownFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string MastAgrLbl
        {
            get
            {
                return this.mastAgrLblField;
            }
            set
            {
                this.mastAgrLblField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime MastAgrBeg
        {
            get
            {
                return this.mastAgrBegField;
            }
            set
            {
                this.mastAgrBegField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("MastAgrDur", typeof(string), DataType = "positiveInteger")]
        [System.Xml.Serialization.XmlElementAttribute("MastAgrEnd", typeof(System.DateTime), DataType = "date")]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime MastAgrDate
        {
            get
            {
                return this.mastAgrDateField;
            }
            set
            {
                this.mastAgrDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MastAgrDateSpecified
        {
            get
            {
                return this.mastAgrDateFieldSpecified;
            }
            set
            {
                this.mastAgrDateFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string MastAgrVers
        {
            get
            {
                return this.mastAgrVersField;
            }
            set
            {
                this.mastAgrVersField = value;
            }
        }

        /// <remarks/>
        public decimal TotContrVal
        {
            get
            {
                return this.totContrValField;
            }
            set
            {
                this.totContrValField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotContrValSpecified
        {
            get
            {
                return this.totContrValFieldSpecified;
            }
            set
            {
                this.totContrValFieldSpecified = value;
            }
        }

        /// <remarks/>
        public decimal MinContrVal
        {
            get
            {
                return this.minContrValField;
            }
            set
            {
                this.minContrValField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinContrValSpecified
        {
            get
            {
                return this.minContrValFieldSpecified;
            }
            set
            {
                this.minContrValFieldSpecified = value;
            }
        }

        /// <remarks/>
        public decimal MinContrAwd
        {
            get
            {
                return this.minContrAwdField;
            }
            set
            {
                this.minContrAwdField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinContrAwdSpecified
        {
            get
            {
                return this.minContrAwdFieldSpecified;
            }
            set
            {
                this.minContrAwdFieldSpecified = value;
            }
        }

        /// <remarks/>
        public decimal MaxContrVal
        {
            get
            {
                return this.maxContrValField;
            }
            set
            {
                this.maxContrValField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxContrValSpecified
        {
            get
            {
                return this.maxContrValFieldSpecified;
            }
            set
            {
                this.maxContrValFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgContrValCode ContrValCode
        {
            get
            {
                return this.contrValCodeField;
            }
            set
            {
                this.contrValCodeField = value;
            }
        }
    }
}
