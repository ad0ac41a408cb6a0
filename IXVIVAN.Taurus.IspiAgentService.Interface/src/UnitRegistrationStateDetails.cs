using System;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UnitRegistrationStateDetails : Bean
    {

        private string clusterIdField;

        private string distributionPartnerNumberField;

        private bool temporaryField;

        private string temporaryClusterIdField;

        private DateTime temporaryRegistrationDateField;

        private bool temporaryRegistrationDateFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public string clusterId
        {
            get
            {
                return this.clusterIdField;
            }
            set
            {
                this.clusterIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string distributionPartnerNumber
        {
            get
            {
                return this.distributionPartnerNumberField;
            }
            set
            {
                this.distributionPartnerNumberField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public bool temporary
        {
            get
            {
                return this.temporaryField;
            }
            set
            {
                this.temporaryField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public string temporaryClusterId
        {
            get
            {
                return this.temporaryClusterIdField;
            }
            set
            {
                this.temporaryClusterIdField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public DateTime temporaryRegistrationDate
        {
            get
            {
                return this.temporaryRegistrationDateField;
            }
            set
            {
                this.temporaryRegistrationDateField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool temporaryRegistrationDateSpecified
        {
            get
            {
                return this.temporaryRegistrationDateFieldSpecified;
            }
            set
            {
                this.temporaryRegistrationDateFieldSpecified = value;
            }
        }
    }
}
