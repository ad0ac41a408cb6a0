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
    public class ContactPerson : Bean {
        private string titleField;
        private string firstNameField;
        private string lastNameField;
        private string companyField;
        private string departmentField;
        private string voiceField;
        private string faxField;
        private string emailField;
        private string urlField;
        [XmlElement(IsNullable=true, Order=0)]
        public string title {
            get {
                return this.titleField;
            }
            set {
                this.titleField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=1)]
        public string firstName {
            get {
                return this.firstNameField;
            }
            set {
                this.firstNameField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=2)]
        public string lastName {
            get {
                return this.lastNameField;
            }
            set {
                this.lastNameField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=3)]
        public string company {
            get {
                return this.companyField;
            }
            set {
                this.companyField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=4)]
        public string department {
            get {
                return this.departmentField;
            }
            set {
                this.departmentField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=5)]
        public string voice {
            get {
                return this.voiceField;
            }
            set {
                this.voiceField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=6)]
        public string fax {
            get {
                return this.faxField;
            }
            set {
                this.faxField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=7)]
        public string email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=8)]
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
