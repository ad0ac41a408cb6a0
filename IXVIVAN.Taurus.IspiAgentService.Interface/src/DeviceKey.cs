using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceKey : Bean {
		private string typeField;
		private string fingerprintField;
		[XmlElement(IsNullable = true, Order = 0)]
		public string type {
			get { return this.typeField; }
			set { this.typeField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public string fingerprint {
			get { return this.fingerprintField; }
			set { this.fingerprintField = value; }
		}
	}
}
