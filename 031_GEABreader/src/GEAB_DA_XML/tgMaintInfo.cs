using System.Xml.Serialization;

namespace GEABreader.GEAB_DA_XML
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.gaeb.de/GAEB_DA_XML/200407")]
    public class tgMaintInfo
    {

        private tgMaintInfoMaintType maintTypeField;

        private tgMaintInfoProcessType processTypeField;

        private System.DateTime contrTransDateField;

        private System.DateTime contrTransTimeField;

        private bool contrTransTimeFieldSpecified;

        private tgMaintInfoContrLaw contrLawField;

        private bool contrLawFieldSpecified;

        private tgMaintInfoDeadline deadlineField;

        private bool deadlineFieldSpecified;

        /// <remarks/>
        public tgMaintInfoMaintType MaintType
        {
            get
            {
                return this.maintTypeField;
            }
            set
            {
                this.maintTypeField = value;
            }
        }

        /// <remarks/>
        public tgMaintInfoProcessType ProcessType
        {
            get
            {
                return this.processTypeField;
            }
            set
            {
                this.processTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime ContrTransDate
        {
            get
            {
                return this.contrTransDateField;
            }
            set
            {
                this.contrTransDateField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "time")]
        public System.DateTime ContrTransTime
        {
            get
            {
                return this.contrTransTimeField;
            }
            set
            {
                this.contrTransTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContrTransTimeSpecified
        {
            get
            {
                return this.contrTransTimeFieldSpecified;
            }
            set
            {
                this.contrTransTimeFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgMaintInfoContrLaw ContrLaw
        {
            get
            {
                return this.contrLawField;
            }
            set
            {
                this.contrLawField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ContrLawSpecified
        {
            get
            {
                return this.contrLawFieldSpecified;
            }
            set
            {
                this.contrLawFieldSpecified = value;
            }
        }

        /// <remarks/>
        public tgMaintInfoDeadline Deadline
        {
            get
            {
                return this.deadlineField;
            }
            set
            {
                this.deadlineField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeadlineSpecified
        {
            get
            {
                return this.deadlineFieldSpecified;
            }
            set
            {
                this.deadlineFieldSpecified = value;
            }
        }
    }
}
