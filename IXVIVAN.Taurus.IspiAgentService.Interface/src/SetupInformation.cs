namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SetupInformation : WizardInformation {
        
        private Date systemTimeField;
        
        private DeviceDetails deviceDetailsField;
        
        private string setupIPAddrHostField;
        
        private string setupIPAddrSubnetField;
        
        private string setupIPAddrDefaultGatewayField;
        
        private string setupIPAddrETKField;
        
        private string setupIPAddrISPAField;
        
        private string setupIPAddrISTAField;
        
        private string setupIPAddrManagementField;
        
        private IpAddressPool ipAddressPoolField;
        
        private long timestampField;
        
        private string sessionIdField;
        
        private bool useDHCPField;
        
        private IpAddressPool ipAddressPoolDHCP_DNSField;
        
        private IpAddressPool ipAddressPoolDHCP_WINSField;
        
        private RegistrationInformationOffline regInformationOfflineField;
        
        private string clusterIdField;
        
        private int setupPartField;
        
        private string timezoneField;
        
        private ProxyConfiguration proxyConfigurationField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Date systemTime {
            get {
                return this.systemTimeField;
            }
            set {
                this.systemTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DeviceDetails deviceDetails {
            get {
                return this.deviceDetailsField;
            }
            set {
                this.deviceDetailsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string setupIPAddrHost {
            get {
                return this.setupIPAddrHostField;
            }
            set {
                this.setupIPAddrHostField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string setupIPAddrSubnet {
            get {
                return this.setupIPAddrSubnetField;
            }
            set {
                this.setupIPAddrSubnetField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string setupIPAddrDefaultGateway {
            get {
                return this.setupIPAddrDefaultGatewayField;
            }
            set {
                this.setupIPAddrDefaultGatewayField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string setupIPAddrETK {
            get {
                return this.setupIPAddrETKField;
            }
            set {
                this.setupIPAddrETKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string setupIPAddrISPA {
            get {
                return this.setupIPAddrISPAField;
            }
            set {
                this.setupIPAddrISPAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public string setupIPAddrISTA {
            get {
                return this.setupIPAddrISTAField;
            }
            set {
                this.setupIPAddrISTAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string setupIPAddrManagement {
            get {
                return this.setupIPAddrManagementField;
            }
            set {
                this.setupIPAddrManagementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public IpAddressPool ipAddressPool {
            get {
                return this.ipAddressPoolField;
            }
            set {
                this.ipAddressPoolField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=10)]
        public long timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string sessionId {
            get {
                return this.sessionIdField;
            }
            set {
                this.sessionIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=12)]
        public bool useDHCP {
            get {
                return this.useDHCPField;
            }
            set {
                this.useDHCPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public IpAddressPool ipAddressPoolDHCP_DNS {
            get {
                return this.ipAddressPoolDHCP_DNSField;
            }
            set {
                this.ipAddressPoolDHCP_DNSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public IpAddressPool ipAddressPoolDHCP_WINS {
            get {
                return this.ipAddressPoolDHCP_WINSField;
            }
            set {
                this.ipAddressPoolDHCP_WINSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public RegistrationInformationOffline regInformationOffline {
            get {
                return this.regInformationOfflineField;
            }
            set {
                this.regInformationOfflineField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string clusterId {
            get {
                return this.clusterIdField;
            }
            set {
                this.clusterIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=17)]
        public int setupPart {
            get {
                return this.setupPartField;
            }
            set {
                this.setupPartField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public string timezone {
            get {
                return this.timezoneField;
            }
            set {
                this.timezoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public ProxyConfiguration proxyConfiguration {
            get {
                return this.proxyConfigurationField;
            }
            set {
                this.proxyConfigurationField = value;
            }
        }
    }
}
