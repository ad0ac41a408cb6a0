namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WlanAdhocConfiguration : Bean {
        
        private int bandField;
        
        private int channelField;
        
        private int securityLevelField;

        private string ssidField;
        
        private string credentialsField;
        
        private string cacertificateField;

        private string clientcertificateField;

        private string keypassField;
        
        public WlanAdhocConfiguration() {
            this.bandField = 1;
            this.channelField = 1;
            this.securityLevelField = 2;
            this.ssidField = "SSID";
            this.credentialsField = "Dummy-Credentials";
            this.cacertificateField = "Dummy-CA-Cert";
            this.clientcertificateField = "Dummy-Client-Cert";
            this.keypassField = "password";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int band {
            get {
                return this.bandField;
            }
            set {
                this.bandField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int securityLevel {
            get {
                return this.securityLevelField;
            }
            set {
                this.securityLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute("SSID")]
        public string ssid {
            get {
                return this.ssidField;
            }
            set {
                this.ssidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute("Dummy-Credentials")]
        public string credentials {
            get {
                return this.credentialsField;
            }
            set {
                this.credentialsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute("Dummy-CA-Cert")]
        public string cacertificate {
            get {
                return this.cacertificateField;
            }
            set {
                this.cacertificateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute("Dummy-Client-Cert")]
        public string clientcertificate {
            get {
                return this.clientcertificateField;
            }
            set {
                this.clientcertificateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        [System.ComponentModel.DefaultValueAttribute("password")]
        public string keypass {
            get {
                return this.keypassField;
            }
            set {
                this.keypassField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WlanInfrastructureConfiguration : Bean {
        
        private int bandField;

        private string cacertificateField;

        private int channelField;

        private string clientcertificateField;

        private string credentialsField;

        private string keypassField;
        
        private int modeField;
        
        private int securityLevelField;

        private string ssidField;
        
        public WlanInfrastructureConfiguration() {
            this.bandField = 1;
            this.cacertificateField = "Dummy-CA-Cert";
            this.channelField = 1;
            this.clientcertificateField = "Dummy-Client-Cert";
            this.credentialsField = "Dummy-Credentials";
            this.keypassField = "password";
            this.modeField = 1;
            this.securityLevelField = 106;
            this.ssidField = "SSID";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int band {
            get {
                return this.bandField;
            }
            set {
                this.bandField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string cacertificate {
            get {
                return this.cacertificateField;
            }
            set {
                this.cacertificateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int channel {
            get {
                return this.channelField;
            }
            set {
                this.channelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string clientcertificate {
            get {
                return this.clientcertificateField;
            }
            set {
                this.clientcertificateField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string credentials {
            get {
                return this.credentialsField;
            }
            set {
                this.credentialsField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string keypass {
            get {
                return this.keypassField;
            }
            set {
                this.keypassField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int mode {
            get {
                return this.modeField;
            }
            set {
                this.modeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int securityLevel {
            get {
                return this.securityLevelField;
            }
            set {
                this.securityLevelField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string ssid {
            get {
                return this.ssidField;
            }
            set {
                this.ssidField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WorkshopEnvironment : Bean {
        
        private Unit[] unitsField;

        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        public Unit[] units {
            get {
                return this.unitsField;
            }
            set {
                this.unitsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WsmConfiguration : Configuration {
        
        private WsmConfigurationSpecItem[] specsField;
        
        private WsmConfigurationSpecItem[] wlanSpecsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        public WsmConfigurationSpecItem[] specs {
            get {
                return this.specsField;
            }
            set {
                this.specsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        public WsmConfigurationSpecItem[] wlanSpecs {
            get {
                return this.wlanSpecsField;
            }
            set {
                this.wlanSpecsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WsmConfigurationSpec : Configuration {
        
        private Entry[] specsField;
        
        private WsmConfigurationSpecEntry[] wlanSpecsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("entry", IsNullable=false)]
        public Entry[] specs {
            get {
                return this.specsField;
            }
            set {
                this.specsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("entry", IsNullable=false)]
        public WsmConfigurationSpecEntry[] wlanSpecs {
            get {
                return this.wlanSpecsField;
            }
            set {
                this.wlanSpecsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WsmConfigurationSpecEntry {
        
        private string keyField;
        
        private byte[] valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, DataType="base64Binary")]
        public byte[] value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WsmConfigurationSpecItem : Bean {
        
        private string filenameField;
        
        private byte[] dataField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string filename {
            get {
                return this.filenameField;
            }
            set {
                this.filenameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, DataType="base64Binary")]
        public byte[] data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WsmWlanCertificate : Bean {
        
        private string nameField;
        
        private byte[] dataField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, DataType="base64Binary")]
        public byte[] data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class WsmWlanCertificates : Configuration {
        
        private WsmWlanCertificate[] certsField;
        
        [System.Xml.Serialization.XmlElementAttribute("certs", IsNullable=true, Order=0)]
        public WsmWlanCertificate[] certs {
            get {
                return this.certsField;
            }
            set {
                this.certsField = value;
            }
        }
    }
}

namespace IXVIVAN.Taurus.IspiAgentService.IIvmConnector {
    using IXVIVAN.Taurus.IspiAgentService.Interface;
    using WELTADOR.Common.Logger;
    using System;
using System.Collections.Generic;

    public static class Converter {

        public static ListEntry ConvertDevStateExToListEntry(DeviceStateEx deviceState) {
            return ConvertListEntryExToListEntry(deviceState.listEntryEx);
        }

        public static DeviceEx ConvertToDeviceEx(DeviceInformation dev) {
            DeviceEx back = new DeviceEx();
            back.accu = dev.accu;
            back.channels = ConvertChannels(dev.channels);
            back.color = dev.color;
            back.firmware = dev.firmware;
            back.domainID = new UUID();
            back.domainID.leastSigBits = 1;
            back.domainID.mostSigBits = 1;
            back.id = dev.id;
            back.kl15 = dev.kl15;
            back.kl30 = dev.kl30;
            back.name = dev.name;
            back.serial = dev.serial;
            back.state = dev.state;
            back.type = dev.type;
            back.vin = dev.vin;
            return back;
        }
        public static Interface.Channel[] ConvertChannels(Channel[] channels) {
            List<Interface.Channel> back = new List<Interface.Channel>();
            if (channels != null) {
                foreach (Channel c in channels) {
                    if (c != null) {
                        Interface.Channel e = new Interface.Channel();
                        e.active = c.active;
                        e.ip = c.ip;
                        e.name = c.name;
                        e.port = c.port;
                        e.type = c.type;
                        back.Add(e);
                    }
                }
            }
            return back.ToArray();
        }
        public static ConnectionTypeEx ConvertNetwork(NetworkConfig networkConfig) {
            ConnectionTypeEx cte = new ConnectionTypeEx();
            if (networkConfig != null) {
                cte.gateway = networkConfig.gateway;
                cte.ip = networkConfig.ip4Address;
                cte.quality = networkConfig.lanDiscoverMode;
                cte.mac = networkConfig.macAddress;
                cte.netmask = networkConfig.netmask;
                cte.type = networkConfig.type;
                cte.signal = networkConfig.wlanSignal;
            }
            return cte;
        }

        public static Session ConvertSession(DeviceInformation dev) {
            LocalLogger.Enter("IspiAgentServiceInterface\\IIvmConnector\\Converter.cs", new object[] { dev });
            Session session = new Session();
            session.id = 5;
            session.owner = dev.sessionOwnerOrNull;
            LocalLogger.Log(LogLevel.Verbose, "Besitzer des FZI: [" + session.owner + "]");
            session.lastBeat = 0;
            session.duration = 0;
            return session;
        }

        public static ListEntry ConvertListEntryExToListEntry(ListEntryEx entry) {
            return new ListEntry {
                connection = ConvertConnectionTypeExToConnectionType1(entry.connectionEx),
                device = ConvertDeviceExToDevice1(entry.deviceEx),
                session = entry.session,
                state = entry.state
            };
        }
        public static ListEntryEx ConvertDeviceInfoToListEntryEx(DeviceInformation dev) {
            LocalLogger.Enter("IspiAgentServiceInterface\\IIvmConnector\\Converter.cs", new object[] { dev });
            ListEntryEx entry = null;
            try {
            if (dev == null) {
                LocalLogger.Log(LogLevel.Error, "DeviceInformation war null");
            } else {
                entry = new ListEntryEx();
                switch (dev.state) {
                    case 4: {
                            entry.state = 1;
                            break;
                        }

                    case 5: {
                            entry.state = 3;
                            break;
                        }
                    case -1: {
                            entry.state = 7;
                            break;
                        }

                    default: {
                            entry.state = 4;
                            break;
                        }
                }
                entry.deviceEx = ConvertToDeviceEx(dev);
                entry.connectionEx = ConvertNetwork(dev.currentNetworkConfig);
                entry.session = ConvertSession(dev);
            }
            
        } catch (Exception ex) {
            LocalLogger.Catch(ex);
            LocalLogger.Log(LogLevel.Error, "Listeneintrag konnte nicht aus DeviceInfo erzeugt werden.");
            return null;
        }
        LocalLogger.Leave(entry);
        return entry;
    }

    public static ConnectionType1 ConvertConnectionTypeExToConnectionType1(ConnectionTypeEx connection) {
        return new ConnectionType1 { 
ip = connection.ip, 
lastBeat = connection.lastBeat, 
mac = connection.mac, 
quality = connection.quality, 
signal = connection.signal, 
type = connection.type
        };
    }

    public static Device1 ConvertDeviceExToDevice1(DeviceEx device) {
        return new Device1 {
accu = device.accu, 
channels = device.channels, 
color = device.color, 
domainID = device.domainID, 
firmware = device.firmware, 
id = device.id, 
kl15 = device.kl15, 
kl30 = device.kl30, 
name = device.name, 
serial = device.serial, 
state = device.state, 
type = device.type, 
vin = device.vin
        };
    }
}
}
