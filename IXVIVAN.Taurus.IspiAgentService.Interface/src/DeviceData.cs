using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceData : Bean {
		private string deviceTypeField;
		private string hostNameField;
		private string ipAddressField;
		private string serialField;
		[XmlElement(IsNullable = true, Order = 0)]
		public string deviceType {
			get { return this.deviceTypeField; }
			set { this.deviceTypeField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public string hostName {
			get { return this.hostNameField; }
			set { this.hostNameField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public string ipAddress {
			get { return this.ipAddressField; }
			set { this.ipAddressField = value; }
		}

		[XmlElement(IsNullable = true, Order = 3)]
		public string serial {
			get { return this.serialField; }
			set { this.serialField = value; }
		}
	}
}
