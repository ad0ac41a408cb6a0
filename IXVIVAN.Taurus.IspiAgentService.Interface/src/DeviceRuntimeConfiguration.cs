using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceRuntimeConfiguration : Configuration {
		private ShareCatalog shareCatalogField;
		private ComponentCatalog componentCatalogField;
		private ServiceUserCatalog serviceUserCatalogField;
		[XmlElement(IsNullable = true, Order = 0)]
		public ShareCatalog shareCatalog {
			get { return this.shareCatalogField; }
			set { this.shareCatalogField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public ComponentCatalog componentCatalog {
			get { return this.componentCatalogField; }
			set { this.componentCatalogField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public ServiceUserCatalog serviceUserCatalog {
			get { return this.serviceUserCatalogField; }
			set { this.serviceUserCatalogField = value; }
		}
	}
}
