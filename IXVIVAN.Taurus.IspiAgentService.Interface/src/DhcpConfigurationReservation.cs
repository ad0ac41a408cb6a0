using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("ProxyGen", "1.0.0.1")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class DhcpConfigurationReservation : Bean {
		private string reservationNameField;
		private string macAddressField;
		private string ipAddressField;
		private int reservationTypeField;
		[XmlElement(Order = 0)]
		public string reservationName {
			get { return this.reservationNameField; }
			set { this.reservationNameField = value; }
		}

		[XmlElement(Order = 1)]
		public string macAddress {
			get { return this.macAddressField; }
			set { this.macAddressField = value; }
		}

		[XmlElement(Order = 2)]
		public string ipAddress {
			get { return this.ipAddressField; }
			set { this.ipAddressField = value; }
		}

		[XmlElement(Order = 3)]
		public int reservationType {
			get { return this.reservationTypeField; }
			set { this.reservationTypeField = value; }
		}
	}
}
