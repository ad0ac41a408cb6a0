using System.Xml.Serialization;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [XmlIncludeAttribute(typeof(UpdateConfigurationExt))]
    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class UpdateConfiguration : Configuration
    {

        private bool updateSoftwareField;

        private string currentVersionField;

        private string updateTypeField;

        private ServiceUrl updateLocationField;

        private string softwareUpdateStatusField;

        [System.Xml.Serialization.XmlElementAttribute(Order = 0)]
        public bool updateSoftware
        {
            get
            {
                return this.updateSoftwareField;
            }
            set
            {
                this.updateSoftwareField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 1)]
        public string currentVersion
        {
            get
            {
                return this.currentVersionField;
            }
            set
            {
                this.currentVersionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 2)]
        public string updateType
        {
            get
            {
                return this.updateTypeField;
            }
            set
            {
                this.updateTypeField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true, Order = 3)]
        public ServiceUrl updateLocation
        {
            get
            {
                return this.updateLocationField;
            }
            set
            {
                this.updateLocationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 4)]
        public string softwareUpdateStatus
        {
            get
            {
                return this.softwareUpdateStatusField;
            }
            set
            {
                this.softwareUpdateStatusField = value;
            }
        }
    }
}
