using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    // Parts of GAEB DA XML that this reader does not evaluate: their content is accepted and
    // skipped when a file is read.
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgAddText { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgAddress { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCPVCode { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgSubDescr { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgProduct { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgPerfDescr { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgRemark { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgMarkupItem { }
    [XmlType("tgStLNo", Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class StlNumber { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgGAEBInfoCertific { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCntryType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCOStatus { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCOPhase { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCOInfoCOInit { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgBoQInfoOutlCompl { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCtlgType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCTRSectorType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCTRSCType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgCTRPrefBidType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgMaintInfoProcessType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgMaintInfoMaintType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgMaintInfoDeadline { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgMaintInfoContrLaw { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgAwardInfoCat { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgAwardInfoSpecialType { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgAwardInfoWarrUnit { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgAccepted { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgItemRefDescr { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgItemPriceInfo { }
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")] public class tgAlterBidStatus { }

    [XmlType("tgYesNo", Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum YesNo { Yes, No }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgYes { Yes }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgLeftRight { left, right }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgBoQBkdnType { BoQLevel, Lot, Item, Index }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgProvis { WithTotal, WithoutTotal }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgGAEBInfoVersion { [XmlEnum("3.0")] Item30, [XmlEnum("3.1")] Item31 }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgAwardDP { [XmlEnum("81")] Item81, [XmlEnum("82")] Item82, [XmlEnum("83")] Item83, [XmlEnum("84")] Item84, [XmlEnum("85")] Item85, [XmlEnum("86")] Item86 }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgBoQInfoNoUPComps { [XmlEnum("1")] Item1, [XmlEnum("2")] Item2, [XmlEnum("3")] Item3, [XmlEnum("4")] Item4, [XmlEnum("5")] Item5, [XmlEnum("6")] Item6 }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public enum tgCashDiscDaysTypeOfDays { CalendarDays, WorkingDays }

    // Element names of the xsd choices in tgItem, tgQtySplit and tgTotals.
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407", IncludeInSchema = false)]
    public enum ItemChoiceType { RefPerfNo, RefRNo }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407", IncludeInSchema = false)]
    public enum Item1ChoiceType { BillQty, PredQty }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407", IncludeInSchema = false)]
    public enum ItemChoiceType1 { Qty, QtyPcnt }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407", IncludeInSchema = false)]
    public enum ItemsChoiceType1 { DiscountAmt, DiscountPcnt, TotAfterDisc, TotalLSUM }
}
