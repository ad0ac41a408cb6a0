namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class IsapConfiguration : Bean {
        
        private string macAddressField;
        
        private DeviceConfiguration deviceConfigurationField;
        
        private string adminUsernameField;
        
        private string hostnameField;
        
        private string ntpServerField;
        
        private int ntpPortField;
        
        private string timeZoneField;
        
        private string wlanInterfaceField;
        
        private string countryCodeField;
        
        private string frequencyBandField;
        
        private string channelField;
        
        private int channelWidthField;
        
        private int locationField;
        
        private int transmitPowerField;
        
        private string ssidField;
        
        private string modeField;
        
        private string radiusIPField;
        
        private int radiusPortField;
        
        private string radiusPWField;
        
        private string encryptionField;
        
        private string fallbackIp1Field;
        
        private string fallbackIp2Field;
        
        private string fallbackIp3Field;
        
        private string fallbackIp4Field;
        
        public IsapConfiguration() {
            this.hostnameField = "";
            this.ntpServerField = "";
            this.ntpPortField = 123;
            this.timeZoneField = "";
            this.wlanInterfaceField = "1";
            this.countryCodeField = "DE";
            this.frequencyBandField = "2";
            this.channelField = "1";
            this.channelWidthField = 2;
            this.locationField = 0;
            this.transmitPowerField = 18;
            this.ssidField = "ISAP";
            this.modeField = "11ng";
            this.radiusIPField = "";
            this.radiusPortField = 1812;
            this.radiusPWField = "";
            this.encryptionField = "wpa2";
            this.fallbackIp1Field = "";
            this.fallbackIp2Field = "";
            this.fallbackIp3Field = "";
            this.fallbackIp4Field = "";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string macAddress {
            get {
                return this.macAddressField;
            }
            set {
                this.macAddressField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public DeviceConfiguration deviceConfiguration {
            get {
                return this.deviceConfigurationField;
            }
            set {
                this.deviceConfigurationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string adminUsername {
            get {
                return this.adminUsernameField;
            }
            set {
                this.adminUsernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string hostname {
            get {
                return this.hostnameField;
            }
            set {
                this.hostnameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string ntpServer {
            get {
                return this.ntpServerField;
            }
            set {
                this.ntpServerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int ntpPort {
            get {
                return this.ntpPortField;
            }
            set {
                this.ntpPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string timeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string wlanInterface {
            get {
                return this.wlanInterfaceField;
            }
            set {
                this.wlanInterfaceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        [System.ComponentModel.DefaultValueAttribute("DE")]
        public string countryCode {
            get {
                return this.countryCodeField;
            }
            set {
                this.countryCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        [System.ComponentModel.DefaultValueAttribute("2")]
        public string frequencyBand {
            get {
                return this.frequencyBandField;
            }
            set {
                this.frequencyBandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        [System.ComponentModel.DefaultValueAttribute("1")]
        public string channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int channelWidth {
            get {
                return this.channelWidthField;
            }
            set {
                this.channelWidthField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public int location {
            get {
                return this.locationField;
            }
            set {
                this.locationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public int transmitPower {
            get {
                return this.transmitPowerField;
            }
            set {
                this.transmitPowerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        [System.ComponentModel.DefaultValueAttribute("ISAP")]
        public string ssid {
            get {
                return this.ssidField;
            }
            set {
                this.ssidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        [System.ComponentModel.DefaultValueAttribute("11ng")]
        public string mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string radiusIP {
            get {
                return this.radiusIPField;
            }
            set {
                this.radiusIPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int radiusPort {
            get {
                return this.radiusPortField;
            }
            set {
                this.radiusPortField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string radiusPW {
            get {
                return this.radiusPWField;
            }
            set {
                this.radiusPWField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        [System.ComponentModel.DefaultValueAttribute("wpa2")]
        public string encryption {
            get {
                return this.encryptionField;
            }
            set {
                this.encryptionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string fallbackIp1 {
            get {
                return this.fallbackIp1Field;
            }
            set {
                this.fallbackIp1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string fallbackIp2 {
            get {
                return this.fallbackIp2Field;
            }
            set {
                this.fallbackIp2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=22)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string fallbackIp3 {
            get {
                return this.fallbackIp3Field;
            }
            set {
                this.fallbackIp3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        [System.ComponentModel.DefaultValueAttribute("")]
        public string fallbackIp4 {
            get {
                return this.fallbackIp4Field;
            }
            set {
                this.fallbackIp4Field = value;
            }
        }
    }
}
