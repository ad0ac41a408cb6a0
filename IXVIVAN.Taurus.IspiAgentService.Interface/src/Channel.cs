namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    public class Channel {
        
        private bool activeField;
        
        private int ipField;
        
        private string nameField;
        
        private short portField;
        
        private short typeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=0)]
        public bool active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=1)]
        public int ip {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(IsNullable=true, Order=2)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=3)]
        public short port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElement(Order=4)]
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
