namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    [DebuggerStepThroughAttribute()]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReleaseDevice {
        
        private short errorField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=false, Order=0)]
        public short error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
    }
}
