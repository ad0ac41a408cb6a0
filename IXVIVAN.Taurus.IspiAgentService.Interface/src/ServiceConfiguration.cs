namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/jetstream")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ServiceConfiguration : Bean {
        
        private bool activeField;
        
        private bool onlineConnectivityField;
        
        private bool urgentField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=0)]
        public bool active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=1)]
        public bool onlineConnectivity {
            get {
                return this.onlineConnectivityField;
            }
            set {
                this.onlineConnectivityField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=2)]
        public bool urgent {
            get {
                return this.urgentField;
            }
            set {
                this.urgentField = value;
            }
        }
    }
}
