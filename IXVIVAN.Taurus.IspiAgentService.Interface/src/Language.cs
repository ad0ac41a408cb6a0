/*
 * Serializes a language as a single id element in the wsm beans namespace.
 */
using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public class Language : Bean {
		private string idField;
		[XmlElement(Order = 0)]
		public string id {
			get { return this.idField; }
			set { this.idField = value; }
		}
	}
}
