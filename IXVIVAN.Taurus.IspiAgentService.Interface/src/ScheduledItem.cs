namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    [XmlIncludeAttribute(typeof(ScheduledJob))]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ScheduledItem : Bean {
        
        private string cronPatternField;
        
        private Entry[] parametersField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string cronPattern {
            get {
                return this.cronPatternField;
            }
            set {
                this.cronPatternField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("parameter", Namespace="http://www.ixvivan.com/ibase/beans")]
        public Entry[] parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
            }
        }
    }
}
