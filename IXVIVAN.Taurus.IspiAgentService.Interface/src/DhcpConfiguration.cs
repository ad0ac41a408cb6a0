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
    [XmlIncludeAttribute(typeof(IbaseConfiguration))]
    public partial class DhcpConfiguration : Configuration {
        private bool serviceField;
        private bool serviceFieldSpecified;
        private NetworkConfiguration[] scopesField;
        [XmlElement(Order=13)]
        public bool service {
            get {
                return this.serviceField;
            }
            set {
                this.serviceField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool serviceSpecified {
            get {
                return this.serviceFieldSpecified;
            }
            set {
                this.serviceFieldSpecified = value;
            }
        }
        [XmlArray(Order=14)]
        [XmlArrayItemAttribute("item")]
        public NetworkConfiguration[] scopes {
            get {
                return this.scopesField;
            }
            set {
                this.scopesField = value;
            }
        }
    }
}
