namespace IXVIVAN.Taurus.IspiAgentService.Interface
{

    [System.Xml.Serialization.XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class Unit : Bean
    {

        private Device deviceField;

        private NetworkConfiguration networkConfigurationField;

        private DeviceRuntimeConfiguration runtimeConfigurationField;

        private long lastChangeField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true, Order = 0)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true, Order = 1)]
        public NetworkConfiguration networkConfiguration
        {
            get
            {
                return this.networkConfigurationField;
            }
            set
            {
                this.networkConfigurationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true, Order = 2)]
        public DeviceRuntimeConfiguration runtimeConfiguration
        {
            get
            {
                return this.runtimeConfigurationField;
            }
            set
            {
                this.runtimeConfigurationField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 3)]
        public long lastChange
        {
            get
            {
                return this.lastChangeField;
            }
            set
            {
                this.lastChangeField = value;
            }
        }
    }
}
