using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DistributedData : Bean {
		private string formatDistributionField;
		private string formatDataField;
		private string[] daoIdentifiersField;
		private string dataEncodedField;
		[XmlElement(Order = 0)]
		public string formatDistribution {
			get { return this.formatDistributionField; }
			set { this.formatDistributionField = value; }
		}

		[XmlElement(Order = 1)]
		public string formatData {
			get { return this.formatDataField; }
			set { this.formatDataField = value; }
		}

		[XmlElement("daoIdentifiers", Order = 2)]
		public string[] daoIdentifiers {
			get { return this.daoIdentifiersField; }
			set { this.daoIdentifiersField = value; }
		}

		[XmlElement(Order = 3)]
		public string dataEncoded {
			get { return this.dataEncodedField; }
			set { this.dataEncodedField = value; }
		}
	}
}
