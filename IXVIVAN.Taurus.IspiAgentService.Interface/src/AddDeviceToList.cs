namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    public class AddDeviceToList {
        
        private short errorField;
        
        private ListEntry listEntryField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=0)]
        public short error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(IsNullable=true, Order=1)]
        public ListEntry listEntry {
            get {
                return this.listEntryField;
            }
            set {
                this.listEntryField = value;
            }
        }
    }
}
