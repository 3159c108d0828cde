namespace GEABreader.GEAB_DA_XML {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgAwardInfo {
        
        private tgAwardInfoCat catField;
        
        private bool catFieldSpecified;
        
        private tgAwardInfoSpecialType specialTypeField;
        
        private bool specialTypeFieldSpecified;
        
        private string curField;
        
        private string curLblField;
        
        private System.DateTime bidDateField;
        
        private bool bidDateFieldSpecified;
        
        private System.DateTime openDateField;
        
        private System.DateTime openTimeField;
        
        private bool openTimeFieldSpecified;
        
        private System.DateTime evalEndField;
        
        private bool evalEndFieldSpecified;
        
        private string submLocField;
        
        private System.DateTime cnstStartField;
        
        private bool cnstStartFieldSpecified;
        
        private System.DateTime cnstEndField;
        
        private bool cnstEndFieldSpecified;
        
        private string contrNoField;
        
        private System.DateTime contrDateField;
        
        private bool contrDateFieldSpecified;
        
        private string acceptTypeField;
        
        private System.DateTime acceptDateField;
        
        private bool acceptDateFieldSpecified;
        
        private string warrDurField;
        
        private tgAwardInfoWarrUnit warrUnitField;
        
        private bool warrUnitFieldSpecified;
        
        private System.DateTime warrEndField;
        
        private bool warrEndFieldSpecified;
        
        private decimal performPcntField;
        
        private bool performPcntFieldSpecified;
        
        private decimal warrantPcntField;
        
        private bool warrantPcntFieldSpecified;
        
        private tgCOInfo[] cOInfoField;
        
        private tgMaintInfo maintInfoField;
        
        private tgMastAgrInfo mastAgrInfoField;
        
        private tgCashDiscount[] cashDiscountField;
        
        /// <remarks/>
        public tgAwardInfoCat Cat {
            get {
                return this.catField;
            }
            set {
                this.catField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CatSpecified {
            get {
                return this.catFieldSpecified;
            }
            set {
                this.catFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public tgAwardInfoSpecialType SpecialType {
            get {
                return this.specialTypeField;
            }
            set {
                this.specialTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SpecialTypeSpecified {
            get {
                return this.specialTypeFieldSpecified;
            }
            set {
                this.specialTypeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string Cur {
            get {
                return this.curField;
            }
            set {
                this.curField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CurLbl {
            get {
                return this.curLblField;
            }
            set {
                this.curLblField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime BidDate {
            get {
                return this.bidDateField;
            }
            set {
                this.bidDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidDateSpecified {
            get {
                return this.bidDateFieldSpecified;
            }
            set {
                this.bidDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime OpenDate {
            get {
                return this.openDateField;
            }
            set {
                this.openDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="time")]
        public System.DateTime OpenTime {
            get {
                return this.openTimeField;
            }
            set {
                this.openTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OpenTimeSpecified {
            get {
                return this.openTimeFieldSpecified;
            }
            set {
                this.openTimeFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime EvalEnd {
            get {
                return this.evalEndField;
            }
            set {
                this.evalEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EvalEndSpecified {
            get {
                return this.evalEndFieldSpecified;
            }
            set {
                this.evalEndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string SubmLoc {
            get {
                return this.submLocField;
            }
            set {
                this.submLocField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime CnstStart {
            get {
                return this.cnstStartField;
            }
            set {
                this.cnstStartField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CnstStartSpecified {
            get {
                return this.cnstStartFieldSpecified;
            }
            set {
                this.cnstStartFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime CnstEnd {
            get {
                return this.cnstEndField;
            }
            set {
                this.cnstEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CnstEndSpecified {
            get {
                return this.cnstEndFieldSpecified;
            }
            set {
                this.cnstEndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string ContrNo {
            get {
                return this.contrNoField;
            }
            set {
                this.contrNoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime ContrDate {
            get {
                return this.contrDateField;
            }
            set {
                this.contrDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContrDateSpecified {
            get {
                return this.contrDateFieldSpecified;
            }
            set {
                this.contrDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string AcceptType {
            get {
                return this.acceptTypeField;
            }
            set {
                this.acceptTypeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime AcceptDate {
            get {
                return this.acceptDateField;
            }
            set {
                this.acceptDateField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AcceptDateSpecified {
            get {
                return this.acceptDateFieldSpecified;
            }
            set {
                this.acceptDateFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string WarrDur {
            get {
                return this.warrDurField;
            }
            set {
                this.warrDurField = value;
            }
        }
        
        /// <remarks/>
        public tgAwardInfoWarrUnit WarrUnit {
            get {
                return this.warrUnitField;
            }
            set {
                this.warrUnitField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarrUnitSpecified {
            get {
                return this.warrUnitFieldSpecified;
            }
            set {
                this.warrUnitFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime WarrEnd {
            get {
                return this.warrEndField;
            }
            set {
                this.warrEndField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarrEndSpecified {
            get {
                return this.warrEndFieldSpecified;
            }
            set {
                this.warrEndFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal PerformPcnt {
            get {
                return this.performPcntField;
            }
            set {
                this.performPcntField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PerformPcntSpecified {
            get {
                return this.performPcntFieldSpecified;
            }
            set {
                this.performPcntFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public decimal WarrantPcnt {
            get {
                return this.warrantPcntField;
            }
            set {
                this.warrantPcntField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarrantPcntSpecified {
            get {
                return this.warrantPcntFieldSpecified;
            }
            set {
                this.warrantPcntFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("COInfo")]
        public tgCOInfo[] COInfo {
            get {
                return this.cOInfoField;
            }
            set {
                this.cOInfoField = value;
            }
        }
        
        /// <remarks/>
        public tgMaintInfo MaintInfo {
            get {
                return this.maintInfoField;
            }
            set {
                this.maintInfoField = value;
            }
        }
        
        /// <remarks/>
        public tgMastAgrInfo MastAgrInfo {
            get {
                return this.mastAgrInfoField;
            }
            set {
                this.mastAgrInfoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CashDiscount")]
        public tgCashDiscount[] CashDiscount {
            get {
                return this.cashDiscountField;
            }
            set {
                this.cashDiscountField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgAward {
        
        private tgAwardDP dpField;
        private tgAwardInfo awardInfoField;
        private tgOWN oWNField;
        private tgRequester[] requesterField;
        private tgCTR cTRField;
        private tgCnstSite[] cnstSiteField;
        private tgNotifSite[] notifSiteField;
        private tgAddText[] addTextField;
        private tgBoQ boQField;
        private tgWgChange wgChangeField;

        /// <remarks/>
        public tgAwardDP DP {
            get {
                return this.dpField;
            }
            set {
                this.dpField = value;
            }
        }
        
        /// <remarks/>
        public tgAwardInfo AwardInfo {
            get {
                return this.awardInfoField;
            }
            set {
                this.awardInfoField = value;
            }
        }
        
        /// <remarks/>
        public tgOWN OWN {
            get {
                return this.oWNField;
            }
            set {
                this.oWNField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Requester")]
        public tgRequester[] Requester {
            get {
                return this.requesterField;
            }
            set {
                this.requesterField = value;
            }
        }
        
        /// <remarks/>
        public tgCTR CTR {
            get {
                return this.cTRField;
            }
            set {
                this.cTRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CnstSite")]
        public tgCnstSite[] CnstSite {
            get {
                return this.cnstSiteField;
            }
            set {
                this.cnstSiteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("NotifSite")]
        public tgNotifSite[] NotifSite {
            get {
                return this.notifSiteField;
            }
            set {
                this.notifSiteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AddText")]
        public tgAddText[] AddText {
            get {
                return this.addTextField;
            }
            set {
                this.addTextField = value;
            }
        }
        
        /// <remarks/>
        public tgBoQ BoQ {
            get {
                return this.boQField;
            }
            set {
                this.boQField = value;
            }
        }
        
        /// <remarks/>
        public tgWgChange WgChange {
            get {
                return this.wgChangeField;
            }
            set {
                this.wgChangeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgCommunication {
        
        private string questionField;
        
        private string responseField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string Question {
            get {
                return this.questionField;
            }
            set {
                this.questionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string Response {
            get {
                return this.responseField;
            }
            set {
                this.responseField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgPrjInfo {
        
        private string namePrjField;
        
        private string lblPrjField;
        
        private tgFText descripField;
        
        private string curField;
        
        private string curLblField;
        
        private YesNo bidCommPermField;
        
        private bool bidCommPermFieldSpecified;
        
        private tgYes alterBidPermField;
        
        private bool alterBidPermFieldSpecified;
        
        private tgCommunication[] communicationField;
        
        private tgAddText[] addTextField;
        
        private string uPFracDigField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string NamePrj {
            get {
                return this.namePrjField;
            }
            set {
                this.namePrjField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string LblPrj {
            get {
                return this.lblPrjField;
            }
            set {
                this.lblPrjField = value;
            }
        }
        
        /// <remarks/>
        public tgFText Descrip {
            get {
                return this.descripField;
            }
            set {
                this.descripField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string Cur {
            get {
                return this.curField;
            }
            set {
                this.curField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CurLbl {
            get {
                return this.curLblField;
            }
            set {
                this.curLblField = value;
            }
        }
        
        /// <remarks/>
        public YesNo BidCommPerm {
            get {
                return this.bidCommPermField;
            }
            set {
                this.bidCommPermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BidCommPermSpecified {
            get {
                return this.bidCommPermFieldSpecified;
            }
            set {
                this.bidCommPermFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public tgYes AlterBidPerm {
            get {
                return this.alterBidPermField;
            }
            set {
                this.alterBidPermField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlterBidPermSpecified {
            get {
                return this.alterBidPermFieldSpecified;
            }
            set {
                this.alterBidPermFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Communication")]
        public tgCommunication[] Communication {
            get {
                return this.communicationField;
            }
            set {
                this.communicationField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AddText")]
        public tgAddText[] AddText {
            get {
                return this.addTextField;
            }
            set {
                this.addTextField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string UPFracDig {
            get {
                return this.uPFracDigField;
            }
            set {
                this.uPFracDigField = value;
            }
        }
    }
}
