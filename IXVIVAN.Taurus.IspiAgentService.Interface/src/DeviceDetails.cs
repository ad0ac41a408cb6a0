using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceDetails : Configuration {
		private string captionField;
		private string commentField;
		private string descriptionField;
		private string serialNumberField;
		private string deviceNameField;
		[XmlElement(IsNullable = true, Order = 0)]
		public string caption {
			get { return this.captionField; }
			set { this.captionField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public string comment {
			get { return this.commentField; }
			set { this.commentField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public string description {
			get { return this.descriptionField; }
			set { this.descriptionField = value; }
		}

		[XmlElement(IsNullable = true, Order = 3)]
		public string serialNumber {
			get { return this.serialNumberField; }
			set { this.serialNumberField = value; }
		}
		
		[XmlElement(Order = 4)]
		public string deviceName {
			get { return this.deviceNameField; }
			set { this.deviceNameField = value; }
		}
	}
}
