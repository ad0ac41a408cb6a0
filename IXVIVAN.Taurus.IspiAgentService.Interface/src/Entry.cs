/*
 * Serializes one key and value pair, key element first, which the agent interface uses for service
 * attributes and generic command parameters.
 */
using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans")]
	[Serializable()]
	public class Entry : Bean {
		private string keyField;
		private string valueField;
		[XmlElement(Order = 0)]
		public string key {
			get { return this.keyField; }
			set { this.keyField = value; }
		}

		[XmlElement(Order = 1)]
		public string value {
			get { return this.valueField; }
			set { this.valueField = value; }
		}
	}
}
