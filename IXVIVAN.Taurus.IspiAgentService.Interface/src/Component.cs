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
    public class Component : Bean {
        private string nameField;
        private bool activeField;
        private Service[] servicesField;
        private long timestampField;
        [XmlElement(Order=0)]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        [XmlElement(Order=1)]
        public bool active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }
        [XmlArray(Order=2)]
        [XmlArrayItem("item")]
        public Service[] services {
            get {
                return this.servicesField;
            }
            set {
                this.servicesField = value;
            }
        }
        [XmlElement(Order=3)]
        public long timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
    }
}
