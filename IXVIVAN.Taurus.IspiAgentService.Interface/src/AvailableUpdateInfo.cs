namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.ComponentModel;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class AvailableUpdateInfo : IXVIVAN.Taurus.IspiAgentService.Interface.Bean {
        
        private int numberOfField;
        
        private string maximumSizeField;
        
        private string requiredTimeField;
        
        private bool isImageAvailableField;
        
        public AvailableUpdateInfo() {
            this.numberOfField = 0;
            this.maximumSizeField = "--";
            this.requiredTimeField = "--";
            this.isImageAvailableField = false;
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int numberOf {
            get {
                return this.numberOfField;
            }
            set {
                this.numberOfField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        [System.ComponentModel.DefaultValueAttribute("--")]
        public string maximumSize {
            get {
                return this.maximumSizeField;
            }
            set {
                this.maximumSizeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        [System.ComponentModel.DefaultValueAttribute("--")]
        public string requiredTime {
            get {
                return this.requiredTimeField;
            }
            set {
                this.requiredTimeField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool isImageAvailable {
            get {
                return this.isImageAvailableField;
            }
            set {
                this.isImageAvailableField = value;
            }
        }
    }
}
