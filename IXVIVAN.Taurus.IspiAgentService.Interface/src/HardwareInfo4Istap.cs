/*
 * Carries the hardware basis version, device type and address of the device as three strings,
 * written as elements in that order in the wsm beans namespace; all three stay null until set.
 */
using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class HardwareInfo4Istap : Bean {
		private string hardwarebasisversionField;
		private string deviceTypeField;
		private string ipAddressField;
		[XmlElement(Order = 0)]
		public string hardwarebasisversion {
			get { return this.hardwarebasisversionField; }
			set { this.hardwarebasisversionField = value; }
		}

		[XmlElement(Order = 1)]
		public string deviceType {
			get { return this.deviceTypeField; }
			set { this.deviceTypeField = value; }
		}

		[XmlElement(Order = 2)]
		public string ipAddress {
			get { return this.ipAddressField; }
			set { this.ipAddressField = value; }
		}
	}
}
