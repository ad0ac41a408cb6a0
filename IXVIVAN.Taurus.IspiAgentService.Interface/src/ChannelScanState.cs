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
    public class ChannelScanState : Bean {
        private int idField = 0;
        private long starttimeField = 0;
        private string stateField = "STOPPED";
        private string[] resultField;
        private string errorField;
        [XmlElement(Order=0)]
        public int id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        [XmlElement(Order=1)]
        public long starttime {
            get {
                return this.starttimeField;
            }
            set {
                this.starttimeField = value;
            }
        }
        [DefaultValueAttribute("STOPPED")]
        [XmlElement(Order=2)]
        public string state {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
            }
        }
        [XmlElement("result", IsNullable=true, Order=3)]
        public string[] result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        [XmlElement(Order=4)]
        public string error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
    }
}
