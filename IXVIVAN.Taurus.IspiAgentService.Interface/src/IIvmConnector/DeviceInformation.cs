/*
 * Declares the data types that the IVMConnector client sends and receives: device information with
 * its channels and current network setup, and the results of reserving and releasing a device.
 * Every type sits in IVMConnector.Namespace and writes its members as elements in a fixed Order,
 * so the element sequence must match the connector service. Numeric codes such as error, state,
 * type and discover mode arrive as raw int or short values. The two enums at the end name only a
 * few of them.
 */
using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.IIvmConnector {
	// Typen des IVM-Connector-Dienstes eines Virgo-Fahrzeugzugangs (siehe IVMConnector).

	[XmlType(Namespace = IVMConnector.Namespace)]
	[Serializable()]
	public class DeviceInformation {
		/// <summary>
		/// Read as VciDeviceState with 0 for OK; it is an int here, while the reserve and release
		/// results use a short.
		/// </summary>
		private int errorField;
		private string idField;
		private string nameField;
		private string serialField;
		private string vinField;
		private string colorField;
		private short stateField;
		private short typeField;
		private short accuField;
		private short firmwareField;
		private short kl15Field;
		private short kl30Field;
		private Channel[] channelsField;
		private NetworkConfig currentNetworkConfigField;
		private string sessionOwnerOrNullField;
		[XmlElement(Order = 0)]
		public int error {
			get { return this.errorField; }
			set { this.errorField = value; }
		}

		[XmlElement(Order = 1)]
		public string id {
			get { return this.idField; }
			set { this.idField = value; }
		}

		[XmlElement(Order = 2)]
		public string name {
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		[XmlElement(Order = 3)]
		public string serial {
			get { return this.serialField; }
			set { this.serialField = value; }
		}

		[XmlElement(Order = 4)]
		public string vin {
			get { return this.vinField; }
			set { this.vinField = value; }
		}

		[XmlElement(Order = 5)]
		public string color {
			get { return this.colorField; }
			set { this.colorField = value; }
		}

		[XmlElement(Order = 6)]
		public short state {
			get { return this.stateField; }
			set { this.stateField = value; }
		}

		[XmlElement(Order = 7)]
		public short type {
			get { return this.typeField; }
			set { this.typeField = value; }
		}

		[XmlElement(Order = 8)]
		public short accu {
			get { return this.accuField; }
			set { this.accuField = value; }
		}

		[XmlElement(Order = 9)]
		public short firmware {
			get { return this.firmwareField; }
			set { this.firmwareField = value; }
		}

		[XmlElement(Order = 10)]
		public short kl15 {
			get { return this.kl15Field; }
			set { this.kl15Field = value; }
		}

		[XmlElement(Order = 11)]
		public short kl30 {
			get { return this.kl30Field; }
			set { this.kl30Field = value; }
		}

		/// <summary>
		/// With XmlArray and no XmlArrayItem, the channels sit in a channels wrapper with one
		/// Channel element each.
		/// </summary>
		[XmlArray(Order = 12)]
		public Channel[] channels {
			get { return this.channelsField; }
			set { this.channelsField = value; }
		}

		/// <summary>
		/// IsNullable makes a null config go out as an empty element marked nil instead of being
		/// left out, and a nil element reads back as null.
		/// </summary>
		[XmlElement(IsNullable = true, Order = 13)]
		public NetworkConfig currentNetworkConfig {
			get { return this.currentNetworkConfigField; }
			set { this.currentNetworkConfigField = value; }
		}

		/// <summary>
		/// The same nil handling applies to this string, so a nil element reads back as null rather
		/// than as an empty string.
		/// </summary>
		[XmlElement(IsNullable = true, Order = 14)]
		public string sessionOwnerOrNull {
			get { return this.sessionOwnerOrNullField; }
			set { this.sessionOwnerOrNullField = value; }
		}
	}

	[XmlType(Namespace = IVMConnector.Namespace)]
	[Serializable()]
	public class Channel {
		private bool activeField;
		private int ipField;
		private string nameField;
		private short portField;
		/// <summary>
		/// Holds ChannelType values as a raw short, from 1 for Kline up to 6 for Funk.
		/// </summary>
		private short typeField;
		[XmlElement(Order = 0)]
		public bool active {
			get { return this.activeField; }
			set { this.activeField = value; }
		}

		[XmlElement(Order = 1)]
		public int ip {
			get { return this.ipField; }
			set { this.ipField = value; }
		}

		[XmlElement(Order = 2)]
		public string name {
			get { return this.nameField; }
			set { this.nameField = value; }
		}

		[XmlElement(Order = 3)]
		public short port {
			get { return this.portField; }
			set { this.portField = value; }
		}

		[XmlElement(Order = 4)]
		public short type {
			get { return this.typeField; }
			set { this.typeField = value; }
		}
	}

	[XmlType(Namespace = IVMConnector.Namespace)]
	[Serializable()]
	public class NetworkConfig {
		/// <summary>
		/// Gateway, address and netmask are plain 32-bit ints and the MAC a long; this class does
		/// no conversion to any address notation.
		/// </summary>
		private int gatewayField;
		private int ip4AddressField;
		private int netmaskField;
		private long macAddressField;
		private short lanDiscoverModeField;
		private short typeField;
		private short wlanSignalField;
		[XmlElement(Order = 0)]
		public int gateway {
			get { return this.gatewayField; }
			set { this.gatewayField = value; }
		}

		[XmlElement(Order = 1)]
		public int ip4Address {
			get { return this.ip4AddressField; }
			set { this.ip4AddressField = value; }
		}

		[XmlElement(Order = 2)]
		public int netmask {
			get { return this.netmaskField; }
			set { this.netmaskField = value; }
		}

		[XmlElement(Order = 3)]
		public long macAddress {
			get { return this.macAddressField; }
			set { this.macAddressField = value; }
		}

		[XmlElement(Order = 4)]
		public short lanDiscoverMode {
			get { return this.lanDiscoverModeField; }
			set { this.lanDiscoverModeField = value; }
		}

		[XmlElement(Order = 5)]
		public short type {
			get { return this.typeField; }
			set { this.typeField = value; }
		}

		[XmlElement(Order = 6)]
		public short wlanSignal {
			get { return this.wlanSignalField; }
			set { this.wlanSignalField = value; }
		}
	}

	[XmlType(Namespace = IVMConnector.Namespace)]
	[Serializable()]
	public class ReserveVCIDevice {
		/// <summary>
		/// handle has the long type that IVMConnector.releaseDevice takes together with the device
		/// id; error is a short code.
		/// </summary>
		private short errorField;
		private long handleField;
		[XmlElement(Order = 0)]
		public short error {
			get { return this.errorField; }
			set { this.errorField = value; }
		}

		[XmlElement(Order = 1)]
		public long handle {
			get { return this.handleField; }
			set { this.handleField = value; }
		}
	}

	[XmlType(Namespace = IVMConnector.Namespace)]
	[Serializable()]
	public class ReleaseVCIDevice {
		private short errorField;
		[XmlElement(Order = 0)]
		public short error {
			get { return this.errorField; }
			set { this.errorField = value; }
		}
	}

	/// <summary>
	/// Fehlerwert eines Virgo-Fahrzeugzugangs (DeviceInformation.error).
	/// </summary>
	public enum VciDeviceState {
		/// <summary>
		/// Only OK is named; any other error value has no member and shows as its number when cast.
		/// </summary>
		OK = 0,
	}

	/// <summary>
	/// Kommandonummern des IVM (ReserveDevice.id).
	/// </summary>
	public enum Command : short {
		/// <summary>
		/// Only DeviceStateEx is named and its value is given explicitly; other command numbers
		/// have no member.
		/// </summary>
		DeviceStateEx = 5,
	}
}
