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
    public class IpAddressPoolItemDescribed : IpAddressPoolItem {
        
        private string ipSubnetMaskField;
        
        private string ipRangeNameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ipSubnetMask {
            get {
                return this.ipSubnetMaskField;
            }
            set {
                this.ipSubnetMaskField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string ipRangeName {
            get {
                return this.ipRangeNameField;
            }
            set {
                this.ipRangeNameField = value;
            }
        }
    }
}
