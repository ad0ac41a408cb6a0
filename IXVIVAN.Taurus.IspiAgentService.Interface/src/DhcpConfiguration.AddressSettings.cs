/*
 * Adds the address part of DhcpConfiguration as XML elements in the fixed Order 0 to 12: on/off
 * flag, range name and range, DNS, WINS and time server pools with domain and node type, gateway,
 * subnet mask, exclusion ranges, lease duration and reservations. Strings start empty and carry
 * DefaultValue(""), so an unchanged string is left out of the XML. Unset objects and arrays stay
 * null and are left out as well.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	// Adressbereich, Adresspools, Gateway, Lease und Reservierungen von DhcpConfiguration; die Attribute der Klasse stehen in DhcpConfiguration.cs.
	public partial class DhcpConfiguration : Configuration {
		private bool enabledField;
		private string ipRangeNameField;
		private IpAddressPoolItemDescribed ipRangeField;
		private IpAddressPool ipAddressPoolDNSField;
		private string dnsDomainField;
		private IpAddressPool ipAddressPoolWINSField;
		private string winsNodeTypeField;
		private IpAddressPool ipAddressPoolTimeField;
		private string ipAddressGatewayField;
		private string subnetMaskField;
		private IpAddressPoolItemDescribed[] excludeRangesField;
		private DhcpConfigurationLeaseDuration leaseDurationField;
		private DhcpConfigurationReservation[] reservationsField;
		/// <summary>
		/// Setting the strings to the same empty value that DefaultValue names means a fresh object
		/// and a deserialized one without these elements come out equal; enabled has no
		/// DefaultValue and is always written.
		/// </summary>
		public DhcpConfiguration() {
			this.enabledField = false;
			this.ipRangeNameField = "";
			this.dnsDomainField = "";
			this.winsNodeTypeField = "";
			this.ipAddressGatewayField = "";
			this.subnetMaskField = "";
		}
		/// <summary>
		/// Once one member has an Order, XmlSerializer requires Order on every serialized member of
		/// the class, including those in the other partial file.
		/// </summary>
		[XmlElement(Order = 0)]
		public bool enabled {
			get { return this.enabledField; }
			set { this.enabledField = value; }
		}

		[DefaultValue("")]
		[XmlElement(Order = 1)]
		public string ipRangeName {
			get { return this.ipRangeNameField; }
			set { this.ipRangeNameField = value; }
		}

		[XmlElement(Order = 2)]
		public IpAddressPoolItemDescribed ipRange {
			get { return this.ipRangeField; }
			set { this.ipRangeField = value; }
		}

		[XmlElement(Order = 3)]
		public IpAddressPool ipAddressPoolDNS {
			get { return this.ipAddressPoolDNSField; }
			set { this.ipAddressPoolDNSField = value; }
		}

		[DefaultValue("")]
		[XmlElement(Order = 4)]
		public string dnsDomain {
			get { return this.dnsDomainField; }
			set { this.dnsDomainField = value; }
		}

		[XmlElement(Order = 5)]
		public IpAddressPool ipAddressPoolWINS {
			get { return this.ipAddressPoolWINSField; }
			set { this.ipAddressPoolWINSField = value; }
		}

		[DefaultValue("")]
		[XmlElement(Order = 6)]
		public string winsNodeType {
			get { return this.winsNodeTypeField; }
			set { this.winsNodeTypeField = value; }
		}

		[XmlElement(Order = 7)]
		public IpAddressPool ipAddressPoolTime {
			get { return this.ipAddressPoolTimeField; }
			set { this.ipAddressPoolTimeField = value; }
		}

		[DefaultValue("")]
		[XmlElement(Order = 8)]
		public string ipAddressGateway {
			get { return this.ipAddressGatewayField; }
			set { this.ipAddressGatewayField = value; }
		}

		[DefaultValue("")]
		[XmlElement(Order = 9)]
		public string subnetMask {
			get { return this.subnetMaskField; }
			set { this.subnetMaskField = value; }
		}

		/// <summary>
		/// Each range is written as an item child inside an excludeRanges wrapper; a null array
		/// omits the wrapper, and an empty one writes it with no items. The reservations below
		/// follow the same rule.
		/// </summary>
		[XmlArrayItem("item")]
		[XmlArray(Order = 10)]
		public IpAddressPoolItemDescribed[] excludeRanges {
			get { return this.excludeRangesField; }
			set { this.excludeRangesField = value; }
		}

		[XmlElement(Order = 11)]
		public DhcpConfigurationLeaseDuration leaseDuration {
			get { return this.leaseDurationField; }
			set { this.leaseDurationField = value; }
		}

		[XmlArrayItem("item")]
		[XmlArray(Order = 12)]
		public DhcpConfigurationReservation[] reservations {
			get { return this.reservationsField; }
			set { this.reservationsField = value; }
		}
	}
}
