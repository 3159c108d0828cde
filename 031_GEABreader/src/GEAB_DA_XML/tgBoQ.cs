using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgBoQ
    {

        private tgBoQInfo boQInfoField;

        private tgBoQBody boQBodyField;

        private LotGroup[] lotGrpField;

        private string idField;

        /// <remarks/>
        public tgBoQInfo BoQInfo
        {
            get
            {
                return this.boQInfoField;
            }
            set
            {
                this.boQInfoField = value;
            }
        }

        /// <remarks/>
        public tgBoQBody BoQBody
        {
            get
            {
                return this.boQBodyField;
            }
            set
            {
                this.boQBodyField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LotGrp")]
        public LotGroup[] LotGrp
        {
            get
            {
                return this.lotGrpField;
            }
            set
            {
                this.lotGrpField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "ID")]
        public string ID
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }
    }
}
