using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <summary>
    /// Body of a bill or of a category: either further categories or the list of items.
    /// </summary>
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgBoQBody
    {
        [XmlElement("BoQCtgy")]
        public tgBoQCtgy[] BoQCtgy { get; set; }

        public tgItemlist Itemlist { get; set; }
    }

    /// <summary>
    /// Category (Titel, Los) of a bill: its part of the ordinal number, its label and its own body.
    /// </summary>
    [XmlType(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgBoQCtgy
    {
        public tgFText LblTx { get; set; }

        public tgBoQBody BoQBody { get; set; }

        public tgTotals Totals { get; set; }

        [XmlAttribute(DataType = "ID")]
        public string ID { get; set; }

        [XmlAttribute(DataType = "token")]
        public string RNoPart { get; set; }
    }
}
