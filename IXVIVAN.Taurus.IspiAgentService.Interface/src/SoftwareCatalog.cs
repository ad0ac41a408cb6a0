namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/jetstream")]
    [DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SoftwareCatalog : Bean {
        
        private Device[] devicesField;
        
        private SoftwarePackage softwarePackagesField;
        
        [System.Xml.Serialization.XmlElementAttribute("devices", IsNullable=true, Order=0)]
        public Device[] devices {
            get {
                return this.devicesField;
            }
            set {
                this.devicesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public SoftwarePackage softwarePackages {
            get {
                return this.softwarePackagesField;
            }
            set {
                this.softwarePackagesField = value;
            }
        }
    }
}
