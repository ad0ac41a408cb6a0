namespace IXVIVAN.Taurus.IspiAgentService.Interface {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    public class IramReservationData {
        
        private string vinField;
        
        private string wupField;
        
        private IramCommunicationFrequency iramComFrequencyField;
        
        private string dfzSecurityKeyField;
        
        private string lowFrequencySecurityKeyField;
        
        private short dfzVersionField;
        
        private Entry[] additionalParametersField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string vin {
            get {
                return this.vinField;
            }
            set {
                this.vinField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string wup {
            get {
                return this.wupField;
            }
            set {
                this.wupField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public IramCommunicationFrequency iramComFrequency {
            get {
                return this.iramComFrequencyField;
            }
            set {
                this.iramComFrequencyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string dfzSecurityKey {
            get {
                return this.dfzSecurityKeyField;
            }
            set {
                this.dfzSecurityKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string lowFrequencySecurityKey {
            get {
                return this.lowFrequencySecurityKeyField;
            }
            set {
                this.lowFrequencySecurityKeyField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public short dfzVersion {
            get {
                return this.dfzVersionField;
            }
            set {
                this.dfzVersionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("additionalParameters", Order=6)]
        public Entry[] additionalParameters {
            get {
                return this.additionalParametersField;
            }
            set {
                this.additionalParametersField = value;
            }
        }
    }
}
