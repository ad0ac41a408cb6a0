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
    public class IpAddressPool : Bean {
        
        private IpAddressPoolItem[] itemsField;
        
        private IpAddressPoolItem validRangeField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public IpAddressPoolItem[] items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public IpAddressPoolItem validRange {
            get {
                return this.validRangeField;
            }
            set {
                this.validRangeField = value;
            }
        }
    }
}
