namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")] 
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ResultVoid : Bean {
        
        private ResultWSMessage[] messagesField;
        
        [System.Xml.Serialization.XmlElementAttribute("messages", Order=0)]
        public ResultWSMessage[] messages {
            get {
                return this.messagesField;
            }
            set {
                this.messagesField = value;
            }
        }
    }
}
