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
    public class DatabaseBackup : Bean {
        private string idField;
        private long timestampField;
        private string instanceField;
        private string filenameField;
        [XmlElement(Order=0)]
        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        [XmlElement(Order=1)]
        public long timestamp {
            get {
                return this.timestampField;
            }
            set {
                this.timestampField = value;
            }
        }
        [XmlElement(Order=2)]
        public string instance {
            get {
                return this.instanceField;
            }
            set {
                this.instanceField = value;
            }
        }
        [XmlElement(Order=3)]
        public string filename {
            get {
                return this.filenameField;
            }
            set {
                this.filenameField = value;
            }
        }
    }
}
