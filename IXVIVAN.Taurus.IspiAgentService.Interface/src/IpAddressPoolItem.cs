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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(IpAddressPoolItemDescribed))]
    public class IpAddressPoolItem : Bean {
        
        private string ipFromField;
        
        private string ipToField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ipFrom {
            get {
                return this.ipFromField;
            }
            set {
                this.ipFromField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ipTo {
            get {
                return this.ipToField;
            }
            set {
                this.ipToField = value;
            }
        }
    }
}
