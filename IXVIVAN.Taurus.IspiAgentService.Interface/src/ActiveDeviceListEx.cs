namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    public class ActiveDeviceListEx {
        
        private ListEntryEx[] listEntryListExField;
        
        private short deviceCountField;
        
        private short errorField;
        
        private short sessionCountField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArray(Order=0)]
        public ListEntryEx[] listEntryListEx {
            get {
                return this.listEntryListExField;
            }
            set {
                this.listEntryListExField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=1)]
        public short deviceCount {
            get {
                return this.deviceCountField;
            }
            set {
                this.deviceCountField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=2)]
        public short error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=3)]
        public short sessionCount {
            get {
                return this.sessionCountField;
            }
            set {
                this.sessionCountField = value;
            }
        }
    }
}
