using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DhcpConfigurationLeaseDuration : Bean {
		private int daysField;
		private bool daysFieldSpecified;
		private int hoursField;
		private bool hoursFieldSpecified;
		private int minutesField;
		private bool minutesFieldSpecified;
		[XmlElement(Order = 0)]
		public int days {
			get { return this.daysField; }
			set { this.daysField = value; }
		}

		[XmlIgnore()]
		public bool daysSpecified {
			get { return this.daysFieldSpecified; }
			set { this.daysFieldSpecified = value; }
		}

		[XmlElement(Order = 1)]
		public int hours {
			get { return this.hoursField; }
			set { this.hoursField = value; }
		}

		[XmlIgnore()]
		public bool hoursSpecified {
			get { return this.hoursFieldSpecified; }
			set { this.hoursFieldSpecified = value; }
		}

		[XmlElement(Order = 2)]
		public int minutes {
			get { return this.minutesField; }
			set { this.minutesField = value; }
		}

		[XmlIgnore()]
		public bool minutesSpecified {
			get { return this.minutesFieldSpecified; }
			set { this.minutesFieldSpecified = value; }
		}
	}
}
