namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class CallbackExt : IXVIVAN.Taurus.IspiAgentService.Interface.Callback {
        
        private CallbackFbkBag[] callbackFbkBagsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("item")]
        public CallbackFbkBag[] callbackFbkBags {
            get {
                return this.callbackFbkBagsField;
            }
            set {
                this.callbackFbkBagsField = value;
            }
        }
    }
}
