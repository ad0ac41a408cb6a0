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
    public class DatabaseLink : ServiceUser {
        private string ipField;
        private int portField;
        private string sidField;
        [XmlElement(Order=0)]
        public string ip {
            get {
                return this.ipField;
            }
            set {
                this.ipField = value;
            }
        }
        [XmlElement(Order=1)]
        public int port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
            }
        }
        [XmlElement(Order=2)]
        public string sid {
            get {
                return this.sidField;
            }
            set {
                this.sidField = value;
            }
        }
    }
}
