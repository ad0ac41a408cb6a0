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
    [XmlIncludeAttribute(typeof(DmsConfiguration))]
    [XmlIncludeAttribute(typeof(VinSpecConfiguration))]
    [XmlIncludeAttribute(typeof(NetworkProxy))]
    [XmlIncludeAttribute(typeof(DatabaseLink))]
    [XmlIncludeAttribute(typeof(UncLink))]
    public class ServiceUser : Bean {
        private string usernameField;
        private string passwordField;
        [XmlElement(Order=0)]
        public string username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        [XmlElement(Order=1)]
        public string password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
}
