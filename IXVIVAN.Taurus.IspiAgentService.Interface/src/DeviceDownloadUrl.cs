using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceDownloadUrl : Bean {
		private Device deviceField;
		private string deviceNameField;
		private string downdloadUrlField;
		[XmlElement(Order = 0)]
		public Device device {
			get { return this.deviceField; }
			set { this.deviceField = value; }
		}

		[XmlElement(Order = 1)]
		public string deviceName {
			get { return this.deviceNameField; }
			set { this.deviceNameField = value; }
		}

		[XmlElement(Order = 2)]
		public string downdloadUrl {
			get { return this.downdloadUrlField; }
			set { this.downdloadUrlField = value; }
		}
	}
}
