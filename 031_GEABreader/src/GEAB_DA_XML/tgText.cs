using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <summary>
    /// Long text (DetailTxt) and short text (OutlineText) of an item.
    /// </summary>
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgCompleteText
    {
        public tgDetailTxt DetailTxt { get; set; }

        public tgOutlineText OutlineText { get; set; }
    }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgDetailTxt
    {
        [XmlElement("Text")]
        public tgFText[] Text { get; set; }
    }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgOutlineText
    {
        public tgOutlTxt OutlTxt { get; set; }
    }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgOutlTxt
    {
        public tgFText TextOutlTxt { get; set; }
    }

    /// <summary>
    /// Formatted text: paragraphs of plain text and spans.
    /// </summary>
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgFText
    {
        [XmlElement("p")]
        public tgP[] p { get; set; }
    }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgP
    {
        [XmlElement("span", typeof(tgSpan))]
        [XmlText(typeof(string))]
        public object[] Items { get; set; }
    }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgSpan
    {
        [XmlText]
        public string[] Text { get; set; }
    }

    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgMLText
    {
    }
}
