namespace GEABreader.GEAB_DA_XML
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    [System.Xml.Serialization.XmlRootAttribute("GAEB", Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407", IsNullable = false)]
    public class tgGAEB
    {
        private tgGAEBInfo gAEBInfoField;

        private tgPrjInfo prjInfoField;

        private tgAward awardField;

        private tgAddText[] addTextField;

        private string spaceField;

        /// <remarks/>
        public tgGAEBInfo GAEBInfo
        {
            get
            {
                return this.gAEBInfoField;
            }
            set
            {
                this.gAEBInfoField = value;
            }
        }

        /// <remarks/>
        public tgPrjInfo PrjInfo
        {
            get
            {
                return this.prjInfoField;
            }
            set
            {
                this.prjInfoField = value;
            }
        }

        /// <remarks/>
        public tgAward Award
        {
            get
            {
                return this.awardField;
            }
            set
            {
                this.awardField = value;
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

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string space
        {
            get
            {
                return this.spaceField;
            }
            set
            {
                this.spaceField = value;
            }
        }
    }

}
