/*
 * Serializes one entry of the manager's device list in two forms. ListEntry holds connection and
 * device, and ListEntryEx holds their Ex counterparts; both add a session and a short state.
 * Property names become element names, so the two forms differ on the wire as connection and
 * device versus connectionEx and deviceEx.
 */
using System;
using System.Xml.Serialization;
namespace IXVIVAN.Taurus.IspiAgentService.Interface {
	[XmlType(Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	public class ListEntry {
		private ConnectionType1 connectionField;
		private Device1 deviceField;
		private Session sessionField;
		private short stateField;
		/// <summary>
		/// IsNullable writes a missing connection, device or session as a nil element rather than
		/// dropping it; state is a value type and is always written.
		/// </summary>
		[XmlElement(IsNullable = true, Order = 0)]
		public ConnectionType1 connection {
			get { return this.connectionField; }
			set { this.connectionField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public Device1 device {
			get { return this.deviceField; }
			set { this.deviceField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public Session session {
			get { return this.sessionField; }
			set { this.sessionField = value; }
		}

		[XmlElement(Order = 3)]
		public short state {
			get { return this.stateField; }
			set { this.stateField = value; }
		}
	}

	[XmlType(Namespace = "http://manager.auriga.valsaria.com")]
	[Serializable()]
	public class ListEntryEx {
		private ConnectionTypeEx connectionExField;
		private DeviceEx deviceExField;
		private Session sessionField;
		private short stateField;
		[XmlElement(IsNullable = true, Order = 0)]
		public ConnectionTypeEx connectionEx {
			get { return this.connectionExField; }
			set { this.connectionExField = value; }
		}

		[XmlElement(IsNullable = true, Order = 1)]
		public DeviceEx deviceEx {
			get { return this.deviceExField; }
			set { this.deviceExField = value; }
		}

		[XmlElement(IsNullable = true, Order = 2)]
		public Session session {
			get { return this.sessionField; }
			set { this.sessionField = value; }
		}

		[XmlElement(Order = 3)]
		public short state {
			get { return this.stateField; }
			set { this.stateField = value; }
		}
	}
}
