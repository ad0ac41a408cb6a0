using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceStatus : Bean {
		private Device deviceField;
		private bool onlineField;
		private MonitoringItemState statusField;
		private string monitorInfoLabelField;
		private string monitorInfoLabelParamField;
		private bool registratedField;
		private int statusDetailFlagsField;
		private int numAdditionalErrorsWarningsField;
		private string deviceNameField;
		public DeviceStatus() {
			this.statusField = MonitoringItemState.UNKNOWN;
			this.numAdditionalErrorsWarningsField = 0;
		}
		[XmlElement(Order = 0)]
		public Device device {
			get { return this.deviceField; }
			set { this.deviceField = value; }
		}

		[XmlElement(Order = 1)]
		public bool online {
			get { return this.onlineField; }
			set { this.onlineField = value; }
		}

		[System.ComponentModel.DefaultValueAttribute(MonitoringItemState.UNKNOWN)]
		[XmlElement(Order = 2)]
		public MonitoringItemState status {
			get { return this.statusField; }
			set { this.statusField = value; }
		}

		[XmlElement(Order = 3)]
		public string monitorInfoLabel {
			get { return this.monitorInfoLabelField; }
			set { this.monitorInfoLabelField = value; }
		}

		[XmlElement(Order = 4)]
		public string monitorInfoLabelParam {
			get { return this.monitorInfoLabelParamField; }
			set { this.monitorInfoLabelParamField = value; }
		}

		[XmlElement(Order = 5)]
		public bool registrated {
			get { return this.registratedField; }
			set { this.registratedField = value; }
		}

		[XmlElement(Order = 6)]
		public int statusDetailFlags {
			get { return this.statusDetailFlagsField; }
			set { this.statusDetailFlagsField = value; }
		}

		[XmlElement(Order = 7)]
		public int numAdditionalErrorsWarnings {
			get { return this.numAdditionalErrorsWarningsField; }
			set { this.numAdditionalErrorsWarningsField = value; }
		}
		
		[XmlElement(Order = 8)]
		public string deviceName {
			get { return this.deviceNameField; }
			set { this.deviceNameField = value; }
		}
	}
}
