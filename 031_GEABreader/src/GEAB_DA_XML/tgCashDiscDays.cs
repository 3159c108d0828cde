using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgCashDiscDays
    {

        private tgCashDiscDaysTypeOfDays typeOfDaysField;

        private bool typeOfDaysFieldSpecified;

        private string daysField;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public tgCashDiscDaysTypeOfDays TypeOfDays
        {
            get
            {
                return this.typeOfDaysField;
            }
            set
            {
                this.typeOfDaysField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TypeOfDaysSpecified
        {
            get
            {
                return this.typeOfDaysFieldSpecified;
            }
            set
            {
                this.typeOfDaysFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "positiveInteger")]
        public string Days
        {
            get
            {
                return this.daysField;
            }
            set
            {
                this.daysField = value;
            }
        }
    }
}
