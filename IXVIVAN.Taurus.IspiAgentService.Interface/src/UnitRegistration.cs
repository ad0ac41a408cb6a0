using System;
using System.Xml.Serialization;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [XmlTypeAttribute(Namespace = "http://v3.dealer.beans.ibase.ixvivan.com")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UnitRegistration
    {

        private Certificate certificateField;

        private string serialNumberField;

        private string hardwareIdField;

        private string nameField;

        private DateTime registrationDateField;

        private bool registrationDateFieldSpecified;

        private string registrationUserField;

        [XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified, Order = 0)]
        public Certificate certificate
        {
            get
            {
                return this.certificateField;
            }
            set
            {
                this.certificateField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string serialNumber
        {
            get
            {
                return this.serialNumberField;
            }
            set
            {
                this.serialNumberField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string hardwareId
        {
            get
            {
                return this.hardwareIdField;
            }
            set
            {
                this.hardwareIdField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttributeAttribute()]
        public DateTime registrationDate
        {
            get
            {
                return this.registrationDateField;
            }
            set
            {
                this.registrationDateField = value;
            }
        }

        [XmlIgnoreAttribute()]
        public bool registrationDateSpecified
        {
            get
            {
                return this.registrationDateFieldSpecified;
            }
            set
            {
                this.registrationDateFieldSpecified = value;
            }
        }

        [XmlAttributeAttribute()]
        public string registrationUser
        {
            get
            {
                return this.registrationUserField;
            }
            set
            {
                this.registrationUserField = value;
            }
        }
    }
}
