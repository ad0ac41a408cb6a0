using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Xml.Serialization;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class ClusterConfiguration : Configuration {
        private string distributionPartnerNumberField;
        private string outletNumberField;
        private string auftragssteuerungIPField;
        [XmlElement(Order=0)]
        public string distributionPartnerNumber {
            get {
                return this.distributionPartnerNumberField;
            }
            set {
                this.distributionPartnerNumberField = value;
            }
        }
        [XmlElement(DataType="integer", Order=1)]
        public string outletNumber {
            get {
                return this.outletNumberField;
            }
            set {
                this.outletNumberField = value;
            }
        }
        [XmlElement(Order=2)]
        public string auftragssteuerungIP {
            get {
                return this.auftragssteuerungIPField;
            }
            set {
                this.auftragssteuerungIPField = value;
            }
        }
    }
}
