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
    public class Contract {
        private Brand brandField;
        private bool brandFieldSpecified;
        private Product productField;
        private bool productFieldSpecified;
        private BusinessLine businessLineField;
        private bool businessLineFieldSpecified;
        private string internationalDealerNumberField;
        private string nationalDealerNumberField;
        private System.DateTime startDateField;
        private bool startDateFieldSpecified;
        private System.DateTime endContractDateField;
        private bool endContractDateFieldSpecified;
        private System.DateTime endServiceDateField;
        private bool endServiceDateFieldSpecified;
        private bool mobileServiceField;
        private bool mobileServiceFieldSpecified;
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public Brand brand {
            get {
                return this.brandField;
            }
            set {
                this.brandField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool brandSpecified {
            get {
                return this.brandFieldSpecified;
            }
            set {
                this.brandFieldSpecified = value;
            }
        }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public Product product {
            get {
                return this.productField;
            }
            set {
                this.productField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool productSpecified {
            get {
                return this.productFieldSpecified;
            }
            set {
                this.productFieldSpecified = value;
            }
        }
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public BusinessLine businessLine {
            get {
                return this.businessLineField;
            }
            set {
                this.businessLineField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool businessLineSpecified {
            get {
                return this.businessLineFieldSpecified;
            }
            set {
                this.businessLineFieldSpecified = value;
            }
        }
        [XmlAttribute()]
        public string internationalDealerNumber {
            get {
                return this.internationalDealerNumberField;
            }
            set {
                this.internationalDealerNumberField = value;
            }
        }
        [XmlAttribute()]
        public string nationalDealerNumber {
            get {
                return this.nationalDealerNumberField;
            }
            set {
                this.nationalDealerNumberField = value;
            }
        }
        [XmlAttribute()]
        public System.DateTime startDate {
            get {
                return this.startDateField;
            }
            set {
                this.startDateField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool startDateSpecified {
            get {
                return this.startDateFieldSpecified;
            }
            set {
                this.startDateFieldSpecified = value;
            }
        }
        [XmlAttribute()]
        public System.DateTime endContractDate {
            get {
                return this.endContractDateField;
            }
            set {
                this.endContractDateField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool endContractDateSpecified {
            get {
                return this.endContractDateFieldSpecified;
            }
            set {
                this.endContractDateFieldSpecified = value;
            }
        }
        [XmlAttribute()]
        public System.DateTime endServiceDate {
            get {
                return this.endServiceDateField;
            }
            set {
                this.endServiceDateField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool endServiceDateSpecified {
            get {
                return this.endServiceDateFieldSpecified;
            }
            set {
                this.endServiceDateFieldSpecified = value;
            }
        }
        [XmlAttribute()]
        public bool mobileService {
            get {
                return this.mobileServiceField;
            }
            set {
                this.mobileServiceField = value;
            }
        }
        [XmlIgnoreAttribute()]
        public bool mobileServiceSpecified {
            get {
                return this.mobileServiceFieldSpecified;
            }
            set {
                this.mobileServiceFieldSpecified = value;
            }
        }
    }
}
