namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class InventoryEntry : Bean {
        
        private DeviceKey deviceKeyField;
        
        private string hostnameField;
        
        private bool stateInventoriedField;
        
        private bool stateRegisteredField;
        
        private bool stateConnectedField;
        
        private NetworkConfiguration networkConfigurationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public DeviceKey deviceKey {
            get {
                return this.deviceKeyField;
            }
            set {
                this.deviceKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string hostname {
            get {
                return this.hostnameField;
            }
            set {
                this.hostnameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool stateInventoried {
            get {
                return this.stateInventoriedField;
            }
            set {
                this.stateInventoriedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool stateRegistered {
            get {
                return this.stateRegisteredField;
            }
            set {
                this.stateRegisteredField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool stateConnected {
            get {
                return this.stateConnectedField;
            }
            set {
                this.stateConnectedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public NetworkConfiguration networkConfiguration {
            get {
                return this.networkConfigurationField;
            }
            set {
                this.networkConfigurationField = value;
            }
        }
    }
}
