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
    public class DealerMasterData {
        private DistributionPartner distributionPartnerField;
        private System.DateTime expirationDateField;
        private bool expirationDateFieldSpecified;
        private string verificationCodeField;
        private string hardwareIdField;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public DistributionPartner distributionPartner {
            get {
                return this.distributionPartnerField;
            }
            set {
                this.distributionPartnerField = value;
            }
        }
        [XmlAttribute()]
        public System.DateTime expirationDate {
            get {
                return this.expirationDateField;
            }
            set {
                this.expirationDateField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool expirationDateSpecified {
            get {
                return this.expirationDateFieldSpecified;
            }
            set {
                this.expirationDateFieldSpecified = value;
            }
        }
        [XmlAttribute()]
        public string verificationCode {
            get {
                return this.verificationCodeField;
            }
            set {
                this.verificationCodeField = value;
            }
        }
        [XmlAttribute()]
        public string hardwareId {
            get {
                return this.hardwareIdField;
            }
            set {
                this.hardwareIdField = value;
            }
        }
    }
}
