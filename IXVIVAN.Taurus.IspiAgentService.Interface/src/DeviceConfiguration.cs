using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[XmlInclude(typeof(ItoolsDeviceConfiguration))]
	[XmlInclude(typeof(DeviceConfiguration))]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceInformation : Bean {
		private Device deviceField;
		private DeviceDetails deviceDetailsField;
		private HardwareInformation hardwareInformationField;
		private NetworkConfiguration networkConfigurationField;
		private string platformVersionField;
		[XmlElement(IsNullable = true, Order = 0)]
		public Device device {
			get { return this.deviceField; }
			set { this.deviceField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public DeviceDetails deviceDetails {
			get { return this.deviceDetailsField; }
			set { this.deviceDetailsField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public HardwareInformation hardwareInformation {
			get { return this.hardwareInformationField; }
			set { this.hardwareInformationField = value; }
		}

		[XmlElement(IsNullable = true, Order = 3)]
		public NetworkConfiguration networkConfiguration {
			get { return this.networkConfigurationField; }
			set { this.networkConfigurationField = value; }
		}

		[XmlElement(Order = 4)]
		public string platformVersion {
			get { return this.platformVersionField; }
			set { this.platformVersionField = value; }
		}
	}
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	public class DeviceConfiguration : DeviceInformation {
		private string parentHostnameField;
		private Component[] componentsField;
		private UpdateConfiguration updateConfigurationField;
		private Date dateField;
		private DateEx dateExField;
		private int registrationStatusField;
		private bool wlanReadyField;
		[XmlElement(Order = 0)]
		public string parentHostname {
			get { return this.parentHostnameField; }
			set { this.parentHostnameField = value; }
		}

		[XmlArrayItem("item")]
		[XmlArray(Order = 1)]
		public Component[] components {
			get { return this.componentsField; }
			set { this.componentsField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public UpdateConfiguration updateConfiguration {
			get { return this.updateConfigurationField; }
			set { this.updateConfigurationField = value; }
		}

		[XmlElement(IsNullable = true, Order = 3)]
		public Date date {
			get { return this.dateField; }
			set { this.dateField = value; }
		}

		[XmlElement(Order = 4)]
		public DateEx dateEx {
			get { return this.dateExField; }
			set { this.dateExField = value; }
		}

		[XmlElement(Order = 5)]
		public int registrationStatus {
			get { return this.registrationStatusField; }
			set { this.registrationStatusField = value; }
		}

		[XmlElement(Order = 6)]
		public bool wlanReady {
			get { return this.wlanReadyField; }
			set { this.wlanReadyField = value; }
		}
	}
}
