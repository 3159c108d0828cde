namespace GEABreader.GEAB_DA_XML {
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgWgChange {
        
        private string lblRefWageField;
        
        private decimal redPriceCompField;
        
        private bool redPriceCompFieldSpecified;
        
        private object[] itemsField;
        
        private decimal[] wgChangeRateField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string LblRefWage {
            get {
                return this.lblRefWageField;
            }
            set {
                this.lblRefWageField = value;
            }
        }
        
        public decimal RedPriceComp {
            get {
                return this.redPriceCompField;
            }
            set {
                this.redPriceCompField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RedPriceCompSpecified {
            get {
                return this.redPriceCompFieldSpecified;
            }
            set {
                this.redPriceCompFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RefLotGrNo", typeof(tgRefLotGrp))]
        [System.Xml.Serialization.XmlElementAttribute("RefLotNo", typeof(RefBoQCategory))]
        [System.Xml.Serialization.XmlElementAttribute("RefBoQ", typeof(tgRefBoQ))]
        [System.Xml.Serialization.XmlElementAttribute("RefItem", typeof(tgRefItem))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("WgChangeRate")]
        public decimal[] WgChangeRate {
            get {
                return this.wgChangeRateField;
            }
            set {
                this.wgChangeRateField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgRefItem {
        
        private string iDRefField;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string IDRef {
            get {
                return this.iDRefField;
            }
            set {
                this.iDRefField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("tgRefBoQCtgy", Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class RefBoQCategory {
        
        private string iDRefField;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="IDREF")]
        public string IDRef {
            get {
                return this.iDRefField;
            }
            set {
                this.iDRefField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("tgLotGrp", Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class LotGroup {
        
        private string lotGrNoField;
        
        private RefBoQCategory[] refLotNoField;
        
        private tgTotals totalsField;
        
        private string idField;

        [System.Xml.Serialization.XmlElementAttribute("LotGrNo", DataType="normalizedString")]
        public string LotGroupNumber {
            get {
                return this.lotGrNoField;
            }
            set {
                this.lotGrNoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RefLotNo")]
        public RefBoQCategory[] RefLotNo {
            get {
                return this.refLotNoField;
            }
            set {
                this.refLotNoField = value;
            }
        }

        public tgTotals Totals {
            get {
                return this.totalsField;
            }
            set {
                this.totalsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute("ID", DataType="ID")]
        public string Identifier {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgTotals {
        
        private decimal totalField;
        
        private decimal[] itemsField;
        
        private ItemsChoiceType1[] itemsElementNameField;
        
        private decimal vATField;
        
        private bool vATFieldSpecified;
        
        private decimal totalGrossField;
        
        private bool totalGrossFieldSpecified;

        public decimal Total {
            get {
                return this.totalField;
            }
            set {
                this.totalField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("DiscountAmt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("DiscountPcnt", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotAfterDisc", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("TotalLSUM", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
        public decimal[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemsChoiceType1[] ItemsElementName {
            get {
                return this.itemsElementNameField;
            }
            set {
                this.itemsElementNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("VAT")]
        public decimal ValueAddedTax {
            get {
                return this.vATField;
            }
            set {
                this.vATField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueAddedTaxSpecified {
            get {
                return this.vATFieldSpecified;
            }
            set {
                this.vATFieldSpecified = value;
            }
        }

        public decimal TotalGross {
            get {
                return this.totalGrossField;
            }
            set {
                this.totalGrossField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalGrossSpecified {
            get {
                return this.totalGrossFieldSpecified;
            }
            set {
                this.totalGrossFieldSpecified = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgItemlist {
        
        private object[] itemsField;

        [System.Xml.Serialization.XmlElementAttribute("PerfDescr", typeof(tgPerfDescr))]
        [System.Xml.Serialization.XmlElementAttribute("Item", typeof(tgItem))]
        [System.Xml.Serialization.XmlElementAttribute("Remark", typeof(tgRemark))]
        [System.Xml.Serialization.XmlElementAttribute("MarkupItem", typeof(tgMarkupItem))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgItem {
        
        private string aLNGroupNoField;
        
        private string aLNSerNoField;
        
        private tgAccepted acceptedField;
        
        private bool acceptedFieldSpecified;
        
        private tgProvis provisField;
        
        private bool provisFieldSpecified;
        
        private YesNo provisAccptField;
        
        private bool provisAccptFieldSpecified;
        
        private YesNo lumpSumItemField;
        
        private bool lumpSumItemFieldSpecified;
        
        private YesNo notApplField;
        
        private bool notApplFieldSpecified;
        
        private YesNo hourItField;
        
        private bool hourItFieldSpecified;
        
        private YesNo keyItField;
        
        private bool keyItFieldSpecified;
        
        private YesNo uPBkdnField;
        
        private bool uPBkdnFieldSpecified;
        
        private YesNo markupItField;
        
        private bool markupItFieldSpecified;
        
        private string cONoField;
        
        private tgCOStatus cOStatusField;
        
        private tgItemRefDescr refDescrField;
        
        private bool refDescrFieldSpecified;
        
        private tgRefItem itemField;
        
        private ItemChoiceType itemElementNameField;
        
        private object[] itemsField;
        
        private decimal item1Field;
        
        private Item1ChoiceType item1ElementNameField;

        private string quField;

        private tgCtlgAssign[] ctlgAssignField;

        private decimal upField;

        private decimal uP110Field;

        private bool uP110FieldSpecified;

        private decimal uPComp1Field;

        private bool uPComp1FieldSpecified;

        private decimal uPComp2Field;

        private bool uPComp2FieldSpecified;

        private decimal uPComp3Field;

        private bool uPComp3FieldSpecified;

        private decimal uPComp4Field;

        private bool uPComp4FieldSpecified;

        private decimal uPComp5Field;

        private bool uPComp5FieldSpecified;

        private decimal uPComp6Field;

        private bool uPComp6FieldSpecified;

        private decimal discountPcntField;
        
        private bool discountPcntFieldSpecified;
        
        private decimal uPFromField;

        private bool uPFromFieldSpecified;

        private decimal uPAvgField;

        private bool uPAvgFieldSpecified;

        private decimal uPToField;

        private bool uPToFieldSpecified;

        private decimal uPWgFromField;

        private bool uPWgFromFieldSpecified;

        private decimal uPWgAvgField;

        private bool uPWgAvgFieldSpecified;

        private decimal uPWgToField;

        private bool uPWgToFieldSpecified;

        private decimal itField;

        private bool itFieldSpecified;

        private decimal vATField;

        private bool vATFieldSpecified;

        private tgItemPriceInfo priceInfoField;

        private bool priceInfoFieldSpecified;

        private decimal timeQuField;
        
        private bool timeQuFieldSpecified;
        
        private tgDescription descriptionField;
        
        private tgMLText[] bidCommField;
        
        private tgYes sumDescrField;
        
        private tgSubDescr[] subDescrField;
        
        private tgProduct productField;

        private tgAlterBidStatus alterBidStatusField;
        
        private bool alterBidStatusFieldSpecified;

        private string idField;

        private string rNoPartField;

        private string rNoIndexField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string ALNGroupNo {
            get {
                return this.aLNGroupNoField;
            }
            set {
                this.aLNGroupNoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ALNSerNo", DataType="nonNegativeInteger")]
        public string AlternativeSerialNo {
            get {
                return this.aLNSerNoField;
            }
            set {
                this.aLNSerNoField = value;
            }
        }

        public tgAccepted Accepted {
            get {
                return this.acceptedField;
            }
            set {
                this.acceptedField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AcceptedSpecified {
            get {
                return this.acceptedFieldSpecified;
            }
            set {
                this.acceptedFieldSpecified = value;
            }
        }

        public tgProvis Provis {
            get {
                return this.provisField;
            }
            set {
                this.provisField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProvisSpecified {
            get {
                return this.provisFieldSpecified;
            }
            set {
                this.provisFieldSpecified = value;
            }
        }

        public YesNo ProvisAccpt {
            get {
                return this.provisAccptField;
            }
            set {
                this.provisAccptField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ProvisAccptSpecified {
            get {
                return this.provisAccptFieldSpecified;
            }
            set {
                this.provisAccptFieldSpecified = value;
            }
        }

        public YesNo LumpSumItem {
            get {
                return this.lumpSumItemField;
            }
            set {
                this.lumpSumItemField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LumpSumItemSpecified {
            get {
                return this.lumpSumItemFieldSpecified;
            }
            set {
                this.lumpSumItemFieldSpecified = value;
            }
        }

        public YesNo NotAppl {
            get {
                return this.notApplField;
            }
            set {
                this.notApplField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NotApplSpecified {
            get {
                return this.notApplFieldSpecified;
            }
            set {
                this.notApplFieldSpecified = value;
            }
        }

        public YesNo HourIt {
            get {
                return this.hourItField;
            }
            set {
                this.hourItField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HourItSpecified {
            get {
                return this.hourItFieldSpecified;
            }
            set {
                this.hourItFieldSpecified = value;
            }
        }

        public YesNo KeyIt {
            get {
                return this.keyItField;
            }
            set {
                this.keyItField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool KeyItSpecified {
            get {
                return this.keyItFieldSpecified;
            }
            set {
                this.keyItFieldSpecified = value;
            }
        }

        public YesNo UPBkdn {
            get {
                return this.uPBkdnField;
            }
            set {
                this.uPBkdnField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPBkdnSpecified {
            get {
                return this.uPBkdnFieldSpecified;
            }
            set {
                this.uPBkdnFieldSpecified = value;
            }
        }

        public YesNo MarkupIt {
            get {
                return this.markupItField;
            }
            set {
                this.markupItField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MarkupItSpecified {
            get {
                return this.markupItFieldSpecified;
            }
            set {
                this.markupItFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONo", DataType="nonNegativeInteger")]
        public string ChangeOrderNo {
            get {
                return this.cONoField;
            }
            set {
                this.cONoField = value;
            }
        }

        public tgCOStatus COStatus {
            get {
                return this.cOStatusField;
            }
            set {
                this.cOStatusField = value;
            }
        }

        public tgItemRefDescr RefDescr {
            get {
                return this.refDescrField;
            }
            set {
                this.refDescrField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RefDescrSpecified {
            get {
                return this.refDescrFieldSpecified;
            }
            set {
                this.refDescrFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RefPerfNo", typeof(tgRefItem))]
        [System.Xml.Serialization.XmlElementAttribute("RefRNo", typeof(tgRefItem))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public tgRefItem Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("Qty", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QtyTBD", typeof(tgYes))]
        [System.Xml.Serialization.XmlElementAttribute("QtySplit", typeof(tgQtySplit))]
        public object[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("BillQty", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("PredQty", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Item1ElementName")]
        public decimal Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public Item1ChoiceType Item1ElementName {
            get {
                return this.item1ElementNameField;
            }
            set {
                this.item1ElementNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("QU", DataType="normalizedString")]
        public string Unit {
            get {
                return this.quField;
            }
            set {
                this.quField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CtlgAssign")]
        public tgCtlgAssign[] CtlgAssign {
            get {
                return this.ctlgAssignField;
            }
            set {
                this.ctlgAssignField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UP")]
        public decimal UnitPrice {
            get {
                return this.upField;
            }
            set {
                this.upField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UP110")]
        public decimal UnitPrice110 {
            get {
                return this.uP110Field;
            }
            set {
                this.uP110Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UnitPrice110Specified {
            get {
                return this.uP110FieldSpecified;
            }
            set {
                this.uP110FieldSpecified = value;
            }
        }

        public decimal UPComp1 {
            get {
                return this.uPComp1Field;
            }
            set {
                this.uPComp1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPComp1Specified {
            get {
                return this.uPComp1FieldSpecified;
            }
            set {
                this.uPComp1FieldSpecified = value;
            }
        }

        public decimal UPComp2 {
            get {
                return this.uPComp2Field;
            }
            set {
                this.uPComp2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPComp2Specified {
            get {
                return this.uPComp2FieldSpecified;
            }
            set {
                this.uPComp2FieldSpecified = value;
            }
        }

        public decimal UPComp3 {
            get {
                return this.uPComp3Field;
            }
            set {
                this.uPComp3Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPComp3Specified {
            get {
                return this.uPComp3FieldSpecified;
            }
            set {
                this.uPComp3FieldSpecified = value;
            }
        }

        public decimal UPComp4 {
            get {
                return this.uPComp4Field;
            }
            set {
                this.uPComp4Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPComp4Specified {
            get {
                return this.uPComp4FieldSpecified;
            }
            set {
                this.uPComp4FieldSpecified = value;
            }
        }

        public decimal UPComp5 {
            get {
                return this.uPComp5Field;
            }
            set {
                this.uPComp5Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPComp5Specified {
            get {
                return this.uPComp5FieldSpecified;
            }
            set {
                this.uPComp5FieldSpecified = value;
            }
        }

        public decimal UPComp6 {
            get {
                return this.uPComp6Field;
            }
            set {
                this.uPComp6Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPComp6Specified {
            get {
                return this.uPComp6FieldSpecified;
            }
            set {
                this.uPComp6FieldSpecified = value;
            }
        }

        public decimal DiscountPcnt {
            get {
                return this.discountPcntField;
            }
            set {
                this.discountPcntField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DiscountPcntSpecified {
            get {
                return this.discountPcntFieldSpecified;
            }
            set {
                this.discountPcntFieldSpecified = value;
            }
        }

        public decimal UPFrom {
            get {
                return this.uPFromField;
            }
            set {
                this.uPFromField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPFromSpecified {
            get {
                return this.uPFromFieldSpecified;
            }
            set {
                this.uPFromFieldSpecified = value;
            }
        }

        public decimal UPAvg {
            get {
                return this.uPAvgField;
            }
            set {
                this.uPAvgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPAvgSpecified {
            get {
                return this.uPAvgFieldSpecified;
            }
            set {
                this.uPAvgFieldSpecified = value;
            }
        }

        public decimal UPTo {
            get {
                return this.uPToField;
            }
            set {
                this.uPToField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPToSpecified {
            get {
                return this.uPToFieldSpecified;
            }
            set {
                this.uPToFieldSpecified = value;
            }
        }

        public decimal UPWgFrom {
            get {
                return this.uPWgFromField;
            }
            set {
                this.uPWgFromField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPWgFromSpecified {
            get {
                return this.uPWgFromFieldSpecified;
            }
            set {
                this.uPWgFromFieldSpecified = value;
            }
        }

        public decimal UPWgAvg {
            get {
                return this.uPWgAvgField;
            }
            set {
                this.uPWgAvgField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPWgAvgSpecified {
            get {
                return this.uPWgAvgFieldSpecified;
            }
            set {
                this.uPWgAvgFieldSpecified = value;
            }
        }

        public decimal UPWgTo {
            get {
                return this.uPWgToField;
            }
            set {
                this.uPWgToField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UPWgToSpecified {
            get {
                return this.uPWgToFieldSpecified;
            }
            set {
                this.uPWgToFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("IT")]
        public decimal ItemTotal {
            get {
                return this.itField;
            }
            set {
                this.itField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ItemTotalSpecified {
            get {
                return this.itFieldSpecified;
            }
            set {
                this.itFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("VAT")]
        public decimal ValueAddedTax {
            get {
                return this.vATField;
            }
            set {
                this.vATField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueAddedTaxSpecified {
            get {
                return this.vATFieldSpecified;
            }
            set {
                this.vATFieldSpecified = value;
            }
        }

        public tgItemPriceInfo PriceInfo {
            get {
                return this.priceInfoField;
            }
            set {
                this.priceInfoField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PriceInfoSpecified {
            get {
                return this.priceInfoFieldSpecified;
            }
            set {
                this.priceInfoFieldSpecified = value;
            }
        }

        public decimal TimeQu {
            get {
                return this.timeQuField;
            }
            set {
                this.timeQuField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeQuSpecified {
            get {
                return this.timeQuFieldSpecified;
            }
            set {
                this.timeQuFieldSpecified = value;
            }
        }

        public tgDescription Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("BidComm")]
        public tgMLText[] BidComm {
            get {
                return this.bidCommField;
            }
            set {
                this.bidCommField = value;
            }
        }

        public tgYes SumDescr {
            get {
                return this.sumDescrField;
            }
            set {
                this.sumDescrField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SubDescr")]
        public tgSubDescr[] SubDescr {
            get {
                return this.subDescrField;
            }
            set {
                this.subDescrField = value;
            }
        }

        public tgProduct Product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }

        public tgAlterBidStatus AlterBidStatus {
            get {
                return this.alterBidStatusField;
            }
            set {
                this.alterBidStatusField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AlterBidStatusSpecified {
            get {
                return this.alterBidStatusFieldSpecified;
            }
            set {
                this.alterBidStatusFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string RNoPart {
            get {
                return this.rNoPartField;
            }
            set {
                this.rNoPartField = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
        public string RNoIndex {
            get {
                return this.rNoIndexField;
            }
            set {
                this.rNoIndexField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgQtySplit {
        
        private decimal itemField;
        
        private ItemChoiceType1 itemElementNameField;
        
        private tgCtlgAssign[] ctlgAssignField;

        [System.Xml.Serialization.XmlElementAttribute("Qty", typeof(decimal))]
        [System.Xml.Serialization.XmlElementAttribute("QtyPcnt", typeof(decimal))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public decimal Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName {
            get {
                return this.itemElementNameField;
            }
            set {
                this.itemElementNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CtlgAssign")]
        public tgCtlgAssign[] CtlgAssign {
            get {
                return this.ctlgAssignField;
            }
            set {
                this.ctlgAssignField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgCtlgAssign {
        
        private string ctlgIDField;
        
        private string ctlgCodeField;

        [System.Xml.Serialization.XmlElementAttribute("CtlgID", DataType="normalizedString")]
        public string CatalogId {
            get {
                return this.ctlgIDField;
            }
            set {
                this.ctlgIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CtlgCode {
            get {
                return this.ctlgCodeField;
            }
            set {
                this.ctlgCodeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgDescription {
        
        private object itemField;
        
        private string wICNoField;
        
        private object item1Field;

        [System.Xml.Serialization.XmlElementAttribute("StLNo", typeof(StlNumber))]
        [System.Xml.Serialization.XmlElementAttribute("STLBBau", typeof(StlBuilding))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("WICNo", DataType="normalizedString")]
        public string WicNumber {
            get {
                return this.wICNoField;
            }
            set {
                this.wICNoField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CompleteText", typeof(tgCompleteText))]
        [System.Xml.Serialization.XmlElementAttribute("OutlineText", typeof(tgOutlineText))]
        public object Item1 {
            get {
                return this.item1Field;
            }
            set {
                this.item1Field = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("tgSTLBBau", Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class StlBuilding {
        
        private StlBuildingCatalog sTLBBauCtlgField;
        
        private StlBuildingId[] sTLBBauIDField;

        [System.Xml.Serialization.XmlElementAttribute("STLBBauCtlg")]
        public StlBuildingCatalog Catalog {
            get {
                return this.sTLBBauCtlgField;
            }
            set {
                this.sTLBBauCtlgField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("STLBBauID")]
        public StlBuildingId[] Ids {
            get {
                return this.sTLBBauIDField;
            }
            set {
                this.sTLBBauIDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("tgSTLBBauCtlg", Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class StlBuildingCatalog {
        
        private string ctlgNameField;
        
        private string versDateField;
        
        private string wCtgField;
        
        private string groupField;
        
        private string costGrpField;

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CtlgName {
            get {
                return this.ctlgNameField;
            }
            set {
                this.ctlgNameField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="gYearMonth")]
        public string VersDate {
            get {
                return this.versDateField;
            }
            set {
                this.versDateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("WCtg", DataType="normalizedString")]
        public string WorkCategory {
            get {
                return this.wCtgField;
            }
            set {
                this.wCtgField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string Group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="normalizedString")]
        public string CostGrp {
            get {
                return this.costGrpField;
            }
            set {
                this.costGrpField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute("tgSTLBBauID", Namespace="http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class StlBuildingId {
        
        private string artChrIdentField;
        
        private string artChIdxField;
        
        private string chVIdentField;
        
        private tgYes outlTextPartField;
        
        private bool outlTextPartFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ArtChrIdent {
            get {
                return this.artChrIdentField;
            }
            set {
                this.artChrIdentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ArtChIdx {
            get {
                return this.artChIdxField;
            }
            set {
                this.artChIdxField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string ChVIdent {
            get {
                return this.chVIdentField;
            }
            set {
                this.chVIdentField = value;
            }
        }

        public tgYes OutlTextPart {
            get {
                return this.outlTextPartField;
            }
            set {
                this.outlTextPartField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OutlTextPartSpecified {
            get {
                return this.outlTextPartFieldSpecified;
            }
            set {
                this.outlTextPartFieldSpecified = value;
            }
        }
    }

    #pragma warning restore 1591
}
