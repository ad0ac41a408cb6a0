using System;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UnitRegistrationState : Bean
    {

        private Device deviceField;

        private UnitRegistration unitRegistrationField;

        private int stateField;

        private UnitRegistrationStateDetails detailsField;

        private DateTime expirationDateField;

        private bool expirationDateFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public Device device
        {
            get
            {
                return this.deviceField;
            }
            set
            {
                this.deviceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public UnitRegistration unitRegistration
        {
            get
            {
                return this.unitRegistrationField;
            }
            set
            {
                this.unitRegistrationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public int state
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public UnitRegistrationStateDetails details
        {
            get
            {
                return this.detailsField;
            }
            set
            {
                this.detailsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public DateTime expirationDate
        {
            get
            {
                return this.expirationDateField;
            }
            set
            {
                this.expirationDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool expirationDateSpecified
        {
            get
            {
                return this.expirationDateFieldSpecified;
            }
            set
            {
                this.expirationDateFieldSpecified = value;
            }
        }
    }
}
