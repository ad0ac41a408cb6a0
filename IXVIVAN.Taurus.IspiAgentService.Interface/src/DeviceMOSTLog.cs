using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DeviceMOSTLog {
		private short errorField;
		private string textField;
		public DeviceMOSTLog() {
			this.textField = "";
		}
		[XmlElement(Order = 0)]
		public short error {
			get { return this.errorField; }
			set { this.errorField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public string text {
			get { return this.textField; }
			set { this.textField = value; }
		}
	}
}
