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
    [XmlTypeAttribute(Namespace="http://manager.auriga.valsaria.com")]
    public class DeregisterNotificationListener {
        private short errorField;
        [XmlElement(Order=0)]
        public short error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
    }
}
