/*
 * Maps a distribution partner, with its number as an attribute and its outlets, onto the v3 dealer
 * beans namespace. Each outlet has a name, an optional business relationship, an address and
 * contracts. Child elements are written unqualified.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://v3.dealer.beans.ibase.ixvivan.com")]
	[Serializable()]
	public class DistributionPartner {
		private Outlet[] outletField;
		private string distributionPartnerNumberField;
		/// <summary>
		/// Without XmlArray the outlets are written as repeated outlet siblings with no wrapper
		/// element.
		/// </summary>
		[XmlElement("outlet", Form = XmlSchemaForm.Unqualified)]
		public Outlet[] outlet {
			get { return this.outletField; }
			set { this.outletField = value; }
		}

		[XmlAttribute()]
		public string distributionPartnerNumber {
			get { return this.distributionPartnerNumberField; }
			set { this.distributionPartnerNumberField = value; }
		}
	}

	[XmlType(Namespace = "http://v3.dealer.beans.ibase.ixvivan.com")]
	[Serializable()]
	public class Outlet {
		private Address addressField;
		private Contract[] contractField;
		private string nameField;
		private BusinessRelationship businessRelationshipField;
		private bool businessRelationshipFieldSpecified;
		[XmlElement(Form = XmlSchemaForm.Unqualified)]
		public Address address {
			get { return this.addressField; }
			set { this.addressField = value; }
		}

		[XmlElement("contract", Form = XmlSchemaForm.Unqualified)]
		public Contract[] contract {
			get { return this.contractField; }
			set { this.contractField = value; }
		}

		[XmlAttribute()]
		public string name {
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		[XmlAttribute()]
		public BusinessRelationship businessRelationship {
			get { return this.businessRelationshipField; }
			set { this.businessRelationshipField = value; }
		}

		/// <summary>
		/// XmlSerializer writes businessRelationship only while this flag is true, and sets the
		/// flag when the attribute is read, because the enum itself can't be null.
		/// </summary>
		[XmlIgnore()]
		public bool businessRelationshipSpecified {
			get { return this.businessRelationshipFieldSpecified; }
			set { this.businessRelationshipFieldSpecified = value; }
		}
	}
}
