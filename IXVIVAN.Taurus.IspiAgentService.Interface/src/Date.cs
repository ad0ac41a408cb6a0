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
    [XmlIncludeAttribute(typeof(DateEx))]
    public class Date : Bean {
        private int minuteField;
        private int hourField;
        private int dayField;
        private int monthField;
        private int yearField;
        private string timezoneField;
        [XmlElement(Order=0)]
        public int minute {
            get {
                return this.minuteField;
            }
            set {
                this.minuteField = value;
            }
        }
        [XmlElement(Order=1)]
        public int hour {
            get {
                return this.hourField;
            }
            set {
                this.hourField = value;
            }
        }
        [XmlElement(Order=2)]
        public int day {
            get {
                return this.dayField;
            }
            set {
                this.dayField = value;
            }
        }
        [XmlElement(Order=3)]
        public int month {
            get {
                return this.monthField;
            }
            set {
                this.monthField = value;
            }
        }
        [XmlElement(Order=4)]
        public int year {
            get {
                return this.yearField;
            }
            set {
                this.yearField = value;
            }
        }
        [XmlElement(Order=5)]
        public string timezone {
            get {
                return this.timezoneField;
            }
            set {
                this.timezoneField = value;
            }
        }
    }

    [GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute(Namespace="http://www.ixvivan.com/ibase/beans/wsm")]
    public class DateEx : Date {
        private string timezoneIdField;
        [XmlElement(Order=0)]
        public string timezoneId {
            get {
                return this.timezoneIdField;
            }
            set {
                this.timezoneIdField = value;
            }
        }
    }
}
