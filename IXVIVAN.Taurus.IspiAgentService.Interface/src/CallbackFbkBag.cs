namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class CallbackFbkBag : IXVIVAN.Taurus.IspiAgentService.Interface.Bean {
        
        private FbkItem[] faultLocationsField;
        
        private FbkItem[] faultNaturesField;
        
        private FbkItem[] faultConditionsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("fbkItem", Namespace="http://www.ixvivan.com/ibase/beans/jetstream")]
        public FbkItem[] faultLocations {
            get {
                return this.faultLocationsField;
            }
            set {
                this.faultLocationsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("fbkItem", Namespace="http://www.ixvivan.com/ibase/beans/jetstream")]
        public FbkItem[] faultNatures {
            get {
                return this.faultNaturesField;
            }
            set {
                this.faultNaturesField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("fbkItem", Namespace="http://www.ixvivan.com/ibase/beans/jetstream")]
        public FbkItem[] faultConditions {
            get {
                return this.faultConditionsField;
            }
            set {
                this.faultConditionsField = value;
            }
        }
    }
}
