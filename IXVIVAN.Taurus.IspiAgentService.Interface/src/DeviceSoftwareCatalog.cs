using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/jetstream")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceSoftwareCatalog : Bean {
		private Device deviceField;
		private SoftwarePackage[] softwarePackagesField;
		[XmlElement(IsNullable = true, Order = 0)]
		public Device device {
			get { return this.deviceField; }
			set { this.deviceField = value; }
		}

		[XmlElement("softwarePackages", IsNullable = true, Order = 1)]
		public SoftwarePackage[] softwarePackages {
			get { return this.softwarePackagesField; }
			set { this.softwarePackagesField = value; }
		}
	}
}
