namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class BusinessHours : IXVIVAN.Taurus.IspiAgentService.Interface.Bean {
        
        private BusinessHourItem[] itemsField;
        
        private bool shiftOperationsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public BusinessHourItem[] items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool shiftOperations {
            get {
                return this.shiftOperationsField;
            }
            set {
                this.shiftOperationsField = value;
            }
        }
    }
}
