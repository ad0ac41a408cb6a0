using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceStateEx {
		private ListEntryEx listEntryExField;
		private short errorField;
		[XmlElement(IsNullable = true, Order = 0)]
		public ListEntryEx listEntryEx {
			get { return this.listEntryExField; }
			set { this.listEntryExField = value; }
		}

		[XmlElement(Order = 1)]
		public short error {
			get { return this.errorField; }
			set { this.errorField = value; }
		}
	}
}
