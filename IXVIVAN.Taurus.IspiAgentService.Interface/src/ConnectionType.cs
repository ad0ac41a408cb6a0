using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Xml.Serialization;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class ConnectionType : Bean {
        // Verbindungstypen eines Fahrzeugzugangs (ConnectionTypeEx.type); 0 ist kein bekannter Typ.
        public const short Ethernet = 1;
        public const short RS232 = 2;
        public const short USB = 3;
        public const short Radio = 4;
        public const short Simulation = 5;
        private string portalIdField;
        private string descriptionField;
        private string protocolField;
        private string networkTypeField;
        [XmlElement(Order=0)]
        public string portalId {
            get {
                return this.portalIdField;
            }
            set {
                this.portalIdField = value;
            }
        }
        [XmlElement(Order=1)]
        public string description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        [XmlElement(Order=2)]
        public string protocol {
            get {
                return this.protocolField;
            }
            set {
                this.protocolField = value;
            }
        }
        [XmlElement(Order=3)]
        public string networkType {
            get {
                return this.networkTypeField;
            }
            set {
                this.networkTypeField = value;
            }
        }
    }

    [GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(TypeName="ConnectionType", Namespace="http://manager.auriga.valsaria.com")]
    public class ConnectionType1 {
        private int ipField;
        private int lastBeatField;
        private long macField;
        private short qualityField;
        private short signalField;
        private short typeField;
        [XmlElement(Order=0)]
        public int ip {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        [XmlElement(Order=1)]
        public int lastBeat {
            get {
                return this.lastBeatField;
            }
            set {
                this.lastBeatField = value;
            }
        }
        [XmlElement(Order=2)]
        public long mac {
            get {
                return this.macField;
            }
            set {
                this.macField = value;
            }
        }
        [XmlElement(Order=3)]
        public short quality {
            get {
                return this.qualityField;
            }
            set {
                this.qualityField = value;
            }
        }
        [XmlElement(Order=4)]
        public short signal {
            get {
                return this.signalField;
            }
            set {
                this.signalField = value;
            }
        }
        [XmlElement(Order=5)]
        public short type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }

    [GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    public class ConnectionTypeEx {
        private int gatewayField;
        private int netmaskField;
        private int ipField;
        private int lastBeatField;
        private long macField;
        private short qualityField;
        private short signalField;
        private short typeField;
        [XmlElement(Order=0)]
        public int gateway {
            get {
                return this.gatewayField;
            }
            set {
                this.gatewayField = value;
            }
        }
        [XmlElement(Order=1)]
        public int netmask {
            get {
                return this.netmaskField;
            }
            set {
                this.netmaskField = value;
            }
        }
        [XmlElement(Order=2)]
        public int ip {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        [XmlElement(Order=3)]
        public int lastBeat {
            get {
                return this.lastBeatField;
            }
            set {
                this.lastBeatField = value;
            }
        }
        [XmlElement(Order=4)]
        public long mac {
            get {
                return this.macField;
            }
            set {
                this.macField = value;
            }
        }
        [XmlElement(Order=5)]
        public short quality {
            get {
                return this.qualityField;
            }
            set {
                this.qualityField = value;
            }
        }
        [XmlElement(Order=6)]
        public short signal {
            get {
                return this.signalField;
            }
            set {
                this.signalField = value;
            }
        }
        [XmlElement(Order=7)]
        public short type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
    }
}
