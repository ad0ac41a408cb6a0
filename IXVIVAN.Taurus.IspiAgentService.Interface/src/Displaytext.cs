using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class Displaytext : Bean {
		private string languageField;
		private string textField;
		[XmlElement(Order = 0)]
		public string language {
			get { return this.languageField; }
			set { this.languageField = value; }
		}

		[XmlElement(Order = 1)]
		public string text {
			get { return this.textField; }
			set { this.textField = value; }
		}
	}
}
