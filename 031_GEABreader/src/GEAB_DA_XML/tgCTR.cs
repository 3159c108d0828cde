using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgCTR
    {

        private tgAddress addressField;

        private string dPNoField;

        private string awardNoField;

        private string acctsPayNoField;

        private string bidderNoField;

        private tgCntryType cntryTypeField;

        private string cntryNameField;

        private tgCTRSectorType sectorTypeField;

        private bool sectorTypeFieldSpecified;

        private tgCTRPrefBidType prefBidTypeField;

        private bool prefBidTypeFieldSpecified;

        private tgCTRSCType sCTypeField;

        private bool sCTypeFieldSpecified;

        private tgInsAs insAsField;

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
        public string AcctsPayNo
        {
            get
            {
                return this.acctsPayNoField;
            }
            set
            {
                this.acctsPayNoField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "normalizedString")]
        public string BidderNo
        {
            get
            {
                return this.bidderNoField;
            }
            set
            {
                this.bidderNoField = value;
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
        public tgCTRSectorType SectorType
        {
            get
            {
                return this.sectorTypeField;
            }
            set
            {
                this.sectorTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SectorTypeSpecified
        {
            get
            {
                return this.sectorTypeFieldSpecified;
            }
            set
            {
                this.sectorTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgCTRPrefBidType PrefBidType
        {
            get
            {
                return this.prefBidTypeField;
            }
            set
            {
                this.prefBidTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrefBidTypeSpecified
        {
            get
            {
                return this.prefBidTypeFieldSpecified;
            }
            set
            {
                this.prefBidTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgCTRSCType SCType
        {
            get
            {
                return this.sCTypeField;
            }
            set
            {
                this.sCTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SCTypeSpecified
        {
            get
            {
                return this.sCTypeFieldSpecified;
            }
            set
            {
                this.sCTypeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgInsAs InsAs
        {
            get
            {
                return this.insAsField;
            }
            set
            {
                this.insAsField = value;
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
