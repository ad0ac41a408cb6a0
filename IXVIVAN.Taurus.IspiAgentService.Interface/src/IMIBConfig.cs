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
    public class IMIBConfig : Bean {
        
        private string fingerprintField;
        
        private string bootProgField;
        
        private string biosVersionField;
        
        private string hardwareBaseVersionField;
        
        private string firmwareMainVersionField;
        
        private string firmwareNTVersionField;
        
        private string operationModeField;
        
        public IMIBConfig() {
            this.bootProgField = "startrom.com";
            this.biosVersionField = "n/a";
            this.hardwareBaseVersionField = "n/a";
            this.firmwareMainVersionField = "n/a";
            this.firmwareNTVersionField = "n/a";
            this.operationModeField = "LAN";
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string fingerprint {
            get {
                return this.fingerprintField;
            }
            set {
                this.fingerprintField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute("startrom.com")]
        public string bootProg {
            get {
                return this.bootProgField;
            }
            set {
                this.bootProgField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute("n/a")]
        public string biosVersion {
            get {
                return this.biosVersionField;
            }
            set {
                this.biosVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        [System.ComponentModel.DefaultValueAttribute("n/a")]
        public string hardwareBaseVersion {
            get {
                return this.hardwareBaseVersionField;
            }
            set {
                this.hardwareBaseVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        [System.ComponentModel.DefaultValueAttribute("n/a")]
        public string firmwareMainVersion {
            get {
                return this.firmwareMainVersionField;
            }
            set {
                this.firmwareMainVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        [System.ComponentModel.DefaultValueAttribute("n/a")]
        public string firmwareNTVersion {
            get {
                return this.firmwareNTVersionField;
            }
            set {
                this.firmwareNTVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        [System.ComponentModel.DefaultValueAttribute("LAN")]
        public string operationMode {
            get {
                return this.operationModeField;
            }
            set {
                this.operationModeField = value;
            }
        }
    }
}
