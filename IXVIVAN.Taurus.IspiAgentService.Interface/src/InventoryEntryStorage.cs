namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class InventoryEntryStorage : Bean {
        
        private DeviceKey deviceKeyField;
        
        private string hostnameField;
        
        private bool stateConnectedField;
        
        private NetworkConfiguration networkConfigurationField;
        
        private long managerLastSignInField;
        
        private bool localChangeExternalNetworkConfigurationField;
        
        private bool localChangeInternalNetworkConfigurationField;
        
        private bool persistentField;
        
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
        public bool stateConnected {
            get {
                return this.stateConnectedField;
            }
            set {
                this.stateConnectedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public NetworkConfiguration networkConfiguration {
            get {
                return this.networkConfigurationField;
            }
            set {
                this.networkConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public long managerLastSignIn {
            get {
                return this.managerLastSignInField;
            }
            set {
                this.managerLastSignInField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool localChangeExternalNetworkConfiguration {
            get {
                return this.localChangeExternalNetworkConfigurationField;
            }
            set {
                this.localChangeExternalNetworkConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool localChangeInternalNetworkConfiguration {
            get {
                return this.localChangeInternalNetworkConfigurationField;
            }
            set {
                this.localChangeInternalNetworkConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool persistent {
            get {
                return this.persistentField;
            }
            set {
                this.persistentField = value;
            }
        }
    }
}
