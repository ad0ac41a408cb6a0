namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class BusinessHourItem : IXVIVAN.Taurus.IspiAgentService.Interface.Bean {
        
        private string[] daysField;
        
        private long startField;
        
        private long endField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public string[] days {
            get {
                return this.daysField;
            }
            set {
                this.daysField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public long start {
            get {
                return this.startField;
            }
            set {
                this.startField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public long end {
            get {
                return this.endField;
            }
            set {
                this.endField = value;
            }
        }
    }
}
