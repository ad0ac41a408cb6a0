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
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/jetstream")]
    public class DateTimeBean : Bean {
        private long dstEndField;
        private long dstOffsetField;
        private long dstStartField;
        private long timeField;
        private string timeZoneField;
        [XmlElement(Order=0)]
        public long dstEnd {
            get {
                return this.dstEndField;
            }
            set {
                this.dstEndField = value;
            }
        }
        [XmlElement(Order=1)]
        public long dstOffset {
            get {
                return this.dstOffsetField;
            }
            set {
                this.dstOffsetField = value;
            }
        }
        [XmlElement(Order=2)]
        public long dstStart {
            get {
                return this.dstStartField;
            }
            set {
                this.dstStartField = value;
            }
        }
        [XmlElement(Order=3)]
        public long time {
            get {
                return this.timeField;
            }
            set {
                this.timeField = value;
            }
        }
        [XmlElement(IsNullable=true, Order=4)]
        public string timeZone {
            get {
                return this.timeZoneField;
            }
            set {
                this.timeZoneField = value;
            }
        }
    }
}
