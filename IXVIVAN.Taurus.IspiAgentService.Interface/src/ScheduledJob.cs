namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ScheduledJob : ScheduledItem {
        
        private string processField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string process {
            get {
                return this.processField;
            }
            set {
                this.processField = value;
            }
        }
    }
}
