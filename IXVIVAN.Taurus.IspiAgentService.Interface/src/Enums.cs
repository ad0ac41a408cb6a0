/*
 * Defines the XML enums of the agent interface, each naming its XML namespace, plus two
 * short-based enums for vehicle access channels and devices that carry no XML attributes.
 */
using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://v3.dealer.beans.ibase.ixvivan.com")]
	[Serializable()]
	public enum Brand {
		/// <summary>
		/// Only this member maps to a different XML text; the others are written under their C#
		/// names, so renaming one changes the value on the wire.
		/// </summary>
		[XmlEnum("BRAND_NOT_SPECIFIED")]
		BrandNotSpecified,
	}

	[XmlType(Namespace = "http://v3.dealer.beans.ibase.ixvivan.com")]
	[Serializable()]
	public enum Product {
		ProductAutomobiles,
	}

	[XmlType(Namespace = "http://v3.dealer.beans.ibase.ixvivan.com")]
	[Serializable()]
	public enum BusinessLine {
		BusinessLineDealerGroup,
	}

	[XmlType(Namespace = "http://v3.dealer.beans.ibase.ixvivan.com")]
	[Serializable()]
	public enum BusinessRelationship {
		BusinessLineNotSpecified,
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public enum MonitoringItemState {
		UNKNOWN,
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public enum DiscoverMode {
		STATIC,
		DHCP,
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public enum ResultWSMessageType {
		INFO,
	}

	[XmlType(Namespace = "http://www.ixvivan.com/ibase/beans/wsm")]
	[Serializable()]
	public enum TransportPriority {
		NORMAL,
	}

	[XmlType(Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	public enum IramCommunicationFrequency {
		NORMAL,
	}

	/// <summary>
	/// Kanaltyp eines Fahrzeugzugangs (Channel.type); 0 ist kein bekannter Typ.
	/// </summary>
	public enum ChannelType : short {
		/// <summary>
		/// Values count up from 1: Kline 1, DCAN 2, MOST 3, Ethernet 4, RS232 5, Funk 6; inserting
		/// a member shifts all later numbers.
		/// </summary>
		Kline = 1,
		DCAN,
		MOST,
		Ethernet,
		RS232,
		Funk,
	}

	/// <summary>
	/// Gerätetyp eines Fahrzeugzugangs (DeviceEx.type); 0 ist kein bekannter Typ.
	/// </summary>
	public enum VAType : short {
		/// <summary>
		/// Same counting applies here, from OPS 1 through SIM 10.
		/// </summary>
		OPS = 1,
		OPPS,
		ICOM,
		IMIB,
		L6VCI,
		IRAM,
		Moxa,
		MPS,
		PTT,
		SIM,
	}
}
