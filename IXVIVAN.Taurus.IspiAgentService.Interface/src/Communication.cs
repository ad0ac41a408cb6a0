using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace IXVIVAN.Taurus.IspiAgentService.Interface
{
    [GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://v3.dealer.beans.ibase.ixvivan.com")]
    public class Communication {
        private Phone voiceField;
        private Phone faxField;
        private string emailField = "";
        private string urlField;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public Phone voice {
            get {
                return this.voiceField;
            }
            set {
                this.voiceField = value;
            }
        }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public Phone fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        [XmlAttribute()]
        [DefaultValueAttribute("")]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        [XmlAttribute(DataType="anyURI")]
        public string url {
            get {
                return this.urlField;
            }
            set {
                this.urlField = value;
            }
        }
    }
}
